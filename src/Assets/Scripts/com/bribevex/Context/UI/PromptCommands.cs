/*
 * Both commands turn a numeric change into prompt text and dispatch it through ShowPromptSignal;
 * unchanged or non-positive input sends nothing.
 */
namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 获得经验的飘字
    /// </summary>
    public class AddExpPromptCommand : UIBaseCommand
    {
        public class CommandParam
        {
            public long AddExp;
        }

        [Inject]
        public CommandParam Param { get; set; }

        public override void Execute()
        {
            // Zero or negative gains are dropped.
            if (null != Param && Param.AddExp > 0)
            {
                SignalManager.ShowPromptSignal.Dispatch("经验+" + Param.AddExp);
            }
        }
    }

    /// <summary>
    /// 战力变化的飘字
    /// </summary>
    public class ZhanLiChangePromptCommand : UIBaseCommand
    {
        public class CommandParam
        {
            public long OldZhanLi;
            public long NewZhanLi;
        }

        [Inject]
        public CommandParam Param { get; set; }

        public override void Execute()
        {
            if (null == Param || Param.OldZhanLi == Param.NewZhanLi)
            {
                return;
            }
            // A negative change already prints with its minus sign, so only positive values get a
            // plus; e.g. 1200 to 1150 gives -50, 1150 to 1200 gives +50.
            var change = Param.NewZhanLi - Param.OldZhanLi;
            SignalManager.ShowPromptSignal.Dispatch("战力" + (change > 0 ? "+" : string.Empty) + change);
        }
    }
}
