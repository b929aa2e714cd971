/*
 * Declares a tween type that adds no members to TweenBase.
 */
using com.bribevex.SDK;

namespace com.bribevex.Context.UI
{
    public class UIShowTween : TweenBase
    {
    }
}
