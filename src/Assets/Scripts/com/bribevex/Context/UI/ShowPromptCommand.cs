/*
 * Logs the prompt text and plays the Prompt dynamic effect. When the effect hands over its object,
 * the text is written into a Text component on it.
 */
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 飘字提示：在最上层显示一段文字，过一会儿消失
    /// </summary>
    public class ShowPromptCommand : UIBaseCommand
    {
        [Inject]
        public string Content { get; set; }

        public override void Execute()
        {
            // Copied to a local so the callback writes the value read at Execute time.
            var content = Content;
            LogManager.Log("提示:", content);
            ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.Prompt).Play(go =>
            {
                if (null == go)
                {
                    return;
                }
                var text = go.GetComponentInChildren<Text>(true);
                // No Text exists anywhere under the object, inactive ones included. One is then
                // taken from or added to a child named Text, or added on the root when no such
                // child exists.
                if (null == text)
                {
                    var textNode = go.transform.Find("Text");
                    text = null == textNode ? go.AddComponent<Text>() : textNode.gameObject.GetComponent<Text>() ?? textNode.gameObject.AddComponent<Text>();
                }
                LanguageManager.SetText(text, content);
            });
        }
    }
}
