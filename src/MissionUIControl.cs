/*
 * Shows one mission slot from dataConfig.listMission[index] and drives its timer. A baseMission of
 * 100 marks a slot that is waiting for its reset time. While that time, read through
 * ReadTimestamp, is still ahead, the slot shows a locked view and the CoolDown coroutine ticks the
 * shared count down once a second, asking GameManager.CreateMission when it reaches zero. Any
 * other baseMission indexes GameManager.baseMission for the target, sprite and rewards, and shows
 * progress with Claim and reset buttons. Close and OnDisable stop the countdown and clear count.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MissionUIControl : MonoBehaviour
{
    public GameObject lockObj, unlockObj, reset;
    public Image imgAvatar, imgBar, imgBt, imgFrame;
    public Text txtCount, txtGem, txtRxp, txtTime,txtDes;
    /// <summary>
    /// Time left before the slot resets. Init sets it, CoolDown decrements it, and Close sets it
    /// back to zero.
    /// </summary>
    private TimeSpan count;
    public Animation anim;
    int index;
    public Sprite NotGoal;
    /// <summary>
    /// The slot is kept in index for Claim, Ress and CoolDown.
    /// </summary>
    public void Init(int slot)
    {
        index = slot;
        if (gameObject.activeInHierarchy)
        {
            anim.Play();
        }
        // A value of 100 takes the timer branch instead of looking up GameManager.baseMission.
        if (GameManager.Instance.dataConfig.listMission[index].baseMission == 100)
        {
            // The reset time has passed. A count above zero means a CoolDown is still running and
            // will call CreateMission itself, so only a zero count calls it here.
            if (DateTime.Compare(GameManager.Instance.ReadTimestamp(GameManager.Instance.dataConfig.listMission[index].timeReset),UnbiasedTime.Instance.Now()) <= 0)
            {
                if (count <= TimeSpan.Zero)
                {
                    GameManager.Instance.CreateMission(index);
                }
            }
            else
            {

                if (!lockObj.activeInHierarchy)
                {
                    lockObj.SetActive(true);
                }
                if (unlockObj.activeInHierarchy)
                {
                    unlockObj.SetActive(false);
                }
                // Remaining time is the reset timestamp minus the current unbiased time.
                count = GameManager.Instance.ReadTimestamp(GameManager.Instance.dataConfig.listMission[index].timeReset).Subtract(UnbiasedTime.Instance.Now());
                txtTime.text = count.Hours + "h " + count.Minutes + "m " + count.Seconds + "s";
                imgFrame.sprite = GameManager.Instance.uIControl.frameMissionSpr[0];
                txtGem.text = "?";
                txtRxp.text = "?";
                imgAvatar.sprite = NotGoal;
                imgAvatar.SetNativeSize();
                // The string form of StartCoroutine is used so that StopCoroutine("CoolDown") in
                // Close, and here before a new one starts, can stop it.
                StopCoroutine("CoolDown");
                StartCoroutine("CoolDown");
            }
            reset.SetActive(false);
        }
        else
        {
            reset.SetActive(true);
            if (lockObj.activeInHierarchy)
            {
                lockObj.SetActive(false);
            }
            if (!unlockObj.activeInHierarchy)
            {
                unlockObj.SetActive(true);
            }
            // A reached target shows Count/Count with a full bar and claim sprite 0.
            if (GameManager.Instance.dataConfig.listMission[index].currentValue >= GameManager.Instance.baseMission[GameManager.Instance.dataConfig.listMission[index].baseMission].Count)
            {
                txtCount.text = GameManager.Instance.GetTextUnit(GameManager.Instance.baseMission[GameManager.Instance.dataConfig.listMission[index].baseMission].Count) + "/" + GameManager.Instance.GetTextUnit(GameManager.Instance.baseMission[GameManager.Instance.dataConfig.listMission[index].baseMission].Count);
                imgBar.fillAmount = 1;
                imgBt.sprite = GameManager.Instance.uIControl.claimSpr[0];
            }
            else
            {
                txtCount.text = GameManager.Instance.GetTextUnit(GameManager.Instance.dataConfig.listMission[index].currentValue) + "/" + GameManager.Instance.GetTextUnit(GameManager.Instance.baseMission[GameManager.Instance.dataConfig.listMission[index].baseMission].Count);
                imgBar.fillAmount = (float)(GameManager.Instance.dataConfig.listMission[index].currentValue / GameManager.Instance.baseMission[GameManager.Instance.dataConfig.listMission[index].baseMission].Count);
                imgBt.sprite = GameManager.Instance.uIControl.claimSpr[1];
            }
            imgFrame.sprite = GameManager.Instance.uIControl.frameMissionSpr[1];
            imgAvatar.sprite = GameManager.Instance.baseMission[GameManager.Instance.dataConfig.listMission[index].baseMission].spr;
            imgAvatar.SetNativeSize();
            txtDes.text = GameManager.Instance.baseMission[GameManager.Instance.dataConfig.listMission[index].baseMission].TxtDes;
            txtGem.text = GameManager.Instance.baseMission[GameManager.Instance.dataConfig.listMission[index].baseMission].gem.ToString();
            txtRxp.text = GameManager.Instance.baseMission[GameManager.Instance.dataConfig.listMission[index].baseMission].exp.ToString();
        }
    }

    /// <summary>
    /// Waits one second, subtracts GameManager.oneSeconds and either creates the mission at zero or
    /// restarts itself by name. Because it restarts by name, a single StopCoroutine("CoolDown")
    /// ends the whole chain. The label is updated after that choice, so the last tick still shows
    /// its value.
    /// </summary>
    IEnumerator CoolDown()
    {
        yield return new WaitForSeconds(1);
        count = count.Subtract(GameManager.Instance.oneSeconds);
        if (count <= TimeSpan.Zero)
        {
            GameManager.Instance.CreateMission(index);
        }
        else {
            StartCoroutine("CoolDown");
        }
        txtTime.text = count.Hours + "h " + count.Minutes + "m " + count.Seconds + "s";
    }

    public void Claim() {
        // Claiming uses the same target test as Init, so it does nothing before the target is
        // reached.
        if (GameManager.Instance.dataConfig.listMission[index].currentValue >= GameManager.Instance.baseMission[GameManager.Instance.dataConfig.listMission[index].baseMission].Count) {
            GameManager.Instance.ClaimMission(index);
        }
    }

    /// <summary>
    /// Resetting the slot is left entirely to GameManager.
    /// </summary>
    public void Ress() {
        GameManager.Instance.ResetMission(index);
    }

    public void Close()
    {
        StopCoroutine("CoolDown");
        // No countdown runs any more, so the next Init reads the time again.
        count = TimeSpan.Zero;
    }

    /// <summary>
    /// Hiding the slot stops the countdown, so an Init after re-enabling starts from the stored
    /// timestamp.
    /// </summary>
    void OnDisable()
    {
        Close();
    }
}
