/*
 * Drives a red-packet button on a UI panel. It shows either a withdraw button or an ad button,
 * depending on whether the red-packet manager reports red cash. While red cash exists, it wiggles
 * the ad icon with a looping tween. Init must run before Refresh, because Init hides every child,
 * builds the paused tween and wires both click handlers. Refresh then updates visibility, the cash
 * label and whether the tween runs. PlayRedPacketAnimation shows a one-shot effect object and
 * hides it again after a delay.
 */
using com.bribevex.Common;
using com.bribevex.Context.Game.Activity;
using com.bribevex.Context.Game.MainLogic;
using com.bribevex.Context.UI;
using com.bribevex.ChannelSDK;
using com.bribevex.SDK.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace com.bribevex.SDK.RedPacket
{
    public class RedPacketButtonElementView : UIElementView
    {
        /// <summary>
        /// The looping shake for the ad icon is created in Init and only played or paused
        /// afterwards, so Refresh depends on Init having run first.
        /// </summary>
        Sequence getADAnim;
        const float animEuler = 30;
        const float animTime = 0.05f;

        [AutoUIInject("GetCash")]
        public EventTriggerListener GetCash;

        [AutoUIInject("GetAD/Icon")]
        public EventTriggerListener GetAD;

        [AutoUIInject("GetAD/Icon")]
        public Image GetADIcon;

        [AutoUIInject("GetCash/Text")]
        public Text GetCashText;

        [AutoUIInject("RedPacketAnimation")]
        public GameObject RedPacketAnimation;
        public RedPacketButtonElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate)
            : base(elementViewTransform, onClickDelegate)
        {


        }
        public void Refresh(RedPacketButtonParameter parameter)
        {
            // In the next-version configuration both buttons stay hidden and nothing else is
            // updated, in line with Init hiding the whole element in that case.
            if (ConfigManager.AppInfoConfig.IsNextVersion())
            {
                GameObjectHelper.SetActiveSilent(GetCash.gameObject, false);
                GameObjectHelper.SetActiveSilent(GetAD.gameObject, false);
                return;
            }

            if (RedPacketManager.Instance == null)
                return;

            if (parameter.IsCanPlayRedPacketAnimation && RedPacketManager.Instance.isHaveRedCash)
            {
                PlayRedPacketAnimation();
            }

            bool isHaveRedPacket = RedPacketManager.Instance.isHaveRedCash;


            GameObjectHelper.SetActiveSilent(GetCash.gameObject, !isHaveRedPacket);
            // The ad button is also held back while the beginner first-play guide flag is set,
            // even when red cash exists; the withdraw button has no such check.
            GameObjectHelper.SetActiveSilent(GetAD.transform.parent.gameObject, isHaveRedPacket && !MainLogicModel.Instance.BeginnerGuidFirstPlayGame);
            GetCashText.text = RedPacketManager.Instance.cashNum.text;

            // The shake follows the red-cash flag alone, so during the beginner guide it keeps
            // running on a hidden button.
            if (RedPacketManager.Instance.isHaveRedCash)
            {
                getADAnim.Play();
            }
            else
            {
                getADAnim.Pause();
            }
        }
        public void PlayRedPacketAnimation()
        {
            GameObjectHelper.SetActiveSilent(RedPacketAnimation, true);
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                GameObjectHelper.SetActiveSilent(RedPacketAnimation, false);
            }, 1.3f);
        }
        public void Init()
        {
            GameObjectHelper.SetActiveSilent(Transform.gameObject, !ConfigManager.AppInfoConfig.IsNextVersion());
            GameObjectHelper.SetActiveSilent(GetCash.gameObject, false);
            GameObjectHelper.SetActiveSilent(GetAD.transform.parent.gameObject, false);
            GameObjectHelper.SetActiveSilent(RedPacketAnimation, false);

            // Seven 0.05 s z-axis rotations (-30, 15, -30, 15, -30, 15, then -11 degrees) plus a 1
            // s interval make one 1.35 s cycle. SetLoops(-1) repeats the cycle endlessly from the
            // start, and it stays paused until Refresh plays it.
            getADAnim = DOTween.Sequence();
            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, -animEuler), animTime));
            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, animEuler / 2), animTime));
            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, -animEuler), animTime));
            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, animEuler / 2), animTime));
            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, -animEuler), animTime));
            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, animEuler / 2), animTime));
            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, -11), animTime));
            getADAnim.AppendInterval(1.0f);
            getADAnim.SetLoops(-1, LoopType.Restart);
            getADAnim.Pause();

            GetCash.OnClickDelegate = delegate (GameObject go, PointerEventData data)
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                {
                    UIName = UIDefine.Name.RedPacketTiXian,
                });
            };

            GetAD.OnClickDelegate = delegate (GameObject go, PointerEventData data)
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                RedPacketManager.Instance.GetADHandler(true, false);
            };
        }
    }
}
