/*
 * Login command bound to CreateHumanSignal in LoginContext; it receives an injected template id
 * and name, and its Execute ends at once when the name is null or empty.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.OpenUICommand;
using System;
using UnityEngine;
using Random = UnityEngine.Random;
namespace com.bribevex.Context.Game.Login
{
    /// <summary>
    /// 创建角色的命令类
    /// </summary>
    public class CreateHumanCommand : LoginBaseCommand
    {
        /// <summary>
        /// 职业id
        /// </summary>
        [Inject]
        public int TemplateId { get; set; }

        /// <summary>
        /// 角色名
        /// </summary>
        [Inject]
        public string Name { get; set; }

        /// <summary>
        /// 命令执行时调用的函数
        /// </summary>
        public override void Execute()
        {
            // string.IsNullOrEmpty treats null and "" alike, so both stop the command here.
            if (string.IsNullOrEmpty(Name))
            {
                return;
            }
        }
    }
}
