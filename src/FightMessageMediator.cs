/*
 * Shows battle messages from a shared queue in messageComponent.showText. The label always shows
 * every queued string joined together. A looping two-second tween removes the oldest entry at the
 * end of each cycle and pauses once the queue is empty. A new "show-message" event restarts it.
 */
using DANGO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FightMessageMediator : BaseMediator
{
    public Image MessageBack;
    public Text Message;
    private BattleData battleData;
    Tween messageTween;

    public override RSG.IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        battleData.messageComponent.regist("show-message", ShowMessage);
        InitMessageTween();
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        battleData.messageComponent.unregist("show-message", ShowMessage);

        return base.DoStop();
    }

    void ShowMessage(object[] obj)
    {
        SetShowText();
        messageTween.Play();
    }

    void SetShowText()
    {
        Message.text = string.Join("", battleData.messageComponent.showText);
    }

    void InitMessageTween()
    {
        // Guards against building a second tween for the same queue.
        if (messageTween != null)
        {
            return;
        }

        float timeCount = 0;
        float time = 2;
        // The tweened value is only a timer. Infinite loops with auto-kill off keep one tween that
        // Play resumes. With the queue ["A","B"], the label reads "AB", then "B" after two
        // seconds, then empty, and the tween pauses.
        messageTween = DOTween.To(() => timeCount, a => timeCount = a, 1, time)
            .OnStepComplete(() =>
            {
                if (battleData.messageComponent.showText.Count > 0)
                {
                    battleData.messageComponent.showText.RemoveAt(0);
                }
                // Play inside ShowMessage runs before the Pause below, so an emptied queue still
                // ends up paused.
                ShowMessage(null);
                if (battleData.messageComponent.showText.Count <= 0)
                {
                    messageTween.Pause();
                }
            })
            .SetLoops(-1).SetAutoKill(false);
    }

}
