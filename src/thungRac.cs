/*
 * A bin that pays out gems on a cooldown. Awake registers the singleton and sets the PlayerPrefs
 * "trash" key to 0 on first run. OnClick pays only when indexTur is above 4 and the stored ready
 * time has passed or was never written. A payout adds 15 gems, or 30 when "trash" is 2, counts one
 * step of the bin mission and sets the next ready time 2 hours ahead when "trash" is 1, or 4 hours
 * ahead otherwise. It then shows the countdown, starts GameManager's countdown and plays a gem
 * burst.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class thungRac : MonoBehaviour
{
     public static thungRac Instance ;
     private void Awake()
     {
          Instance = this;
          // The key is written only when it is absent, so a value stored later is kept across
          // launches.
          if (!PlayerPrefs.HasKey("trash"))
          {
              PlayerPrefs.SetInt("trash",  0);
          }
     }

     public Animator anim;
     public UIControl uIControl;
     public DateTime timeXHRac;
    /// <summary>
    /// Sets the animator's "type" to 1. Every branch of OnClick sets it back to 0.
    /// </summary>
    void EndClick()
    {
         anim.SetInteger("type",1);
    }
    public void OnClick()
     {
          // "corac" follows the same indexTur > 4 check that gates the payout below.
          if (GameManager.Instance.dataConfig.indexTur > 4)
          {
               anim.SetBool("corac",true);

          }
          else
          {  anim.SetBool("corac",false);
          }

          // timeThungRac stores the time when the bin is next ready. timeLeft is the time still left
          // before then.
          if (GameManager.Instance.dataConfig.timeThungRac != string.Empty)
          {
               // Ready time minus now. For example, a stored ready time of 14:00 checked at 13:30
               // gives 30 minutes, so no payout happens.
               var timeLeft = GameManager.Instance.ReadTimestamp(GameManager.Instance.dataConfig.timeThungRac)
                    .Subtract(UnbiasedTime.Instance.Now());

               if (timeLeft.TotalSeconds <= 0 && GameManager.Instance.dataConfig.indexTur > 4)
               { 
                    anim.SetInteger("type",0);
                    // Only a stored value of 2 doubles the payout. The values 0 and 1 both give
                    // 15. Gem and CashEarn always rise by the same amount.
                    if (PlayerPrefs.GetInt("trash") == 2)
                    {
                         GameManager.Instance.Gem += 30;
                         GameManager.Instance.CashEarn += 30;
                    }
                    else
                    {
                         GameManager.Instance.Gem += 15;
                         GameManager.Instance.CashEarn += 15;
                    }
                    GameManager.Instance.CheckMission((int)MissionBase.name.thungRac, 1);
                    // The cooldown is added to timeCountThungRac rather than assigned. The
                    // displayed countdown therefore equals the cooldown only if the counter was at
                    // zero. The stored timestamp is always set from now.
                    if (PlayerPrefs.GetInt("trash") == 1)
                    {
                         GameManager.Instance.timeCountThungRac =
                              GameManager.Instance.timeCountThungRac.Add(new TimeSpan(2, 0, 0));
                         GameManager.Instance.dataConfig.timeThungRac =
                              GameManager.Instance.WriteTimestamp(UnbiasedTime.Instance.Now()
                                   .Add(new TimeSpan(2, 0, 0)));
                    }
                    else
                    {
                         GameManager.Instance.timeCountThungRac =
                              GameManager.Instance.timeCountThungRac.Add(new TimeSpan(4, 0, 0));
                         GameManager.Instance.dataConfig.timeThungRac =
                              GameManager.Instance.WriteTimestamp(UnbiasedTime.Instance.Now()
                                   .Add(new TimeSpan(4, 0, 0)));
                    }
                    StartCoroutine(run());
                    uIControl.timeThungRactxt.gameObject.SetActive(true);
                    // Builds HH:MM:SS from the TimeSpan's Hours, Minutes and Seconds components.
                    // Hours excludes whole days, so a 4-hour cooldown reads 04:00:00.
                    uIControl.timeThungRactxt.text = GameManager.Instance.timeCountThungRac.Hours.ToString("00") + ":" +
                                                     GameManager.Instance.timeCountThungRac.Minutes.ToString("00") + ":" +
                                                     GameManager.Instance.timeCountThungRac.Seconds.ToString("00");
                    StartCoroutine(GameManager.Instance.CountDownThungRac());
               }
               else
               {
                    // Either the cooldown is still running or indexTur is 4 or less. Nothing is
                    // granted; only the animation trigger and a log line happen.
                    anim.SetInteger("type",0);
                    Debug.Log(this.gameObject.name);
               }
          }
          else
          {
               // No stored ready time counts as ready, so the first eligible click pays out
               // through the same steps as the timed branch.
               if (GameManager.Instance.dataConfig.indexTur > 4)
               {
                    anim.SetInteger("type",0);
                    if (PlayerPrefs.GetInt("trash") == 2)
                    {
                         GameManager.Instance.Gem += 30;
                         GameManager.Instance.CashEarn += 30;
                    }
                    else
                    {
                         GameManager.Instance.Gem += 15;
                         GameManager.Instance.CashEarn += 15;
                    }
                    GameManager.Instance.CheckMission((int)MissionBase.name.thungRac, 1);
                    if (PlayerPrefs.GetInt("trash") == 1)
                    {
                         GameManager.Instance.timeCountThungRac =
                              GameManager.Instance.timeCountThungRac.Add(new TimeSpan(2, 0, 0));
                         GameManager.Instance.dataConfig.timeThungRac =
                              GameManager.Instance.WriteTimestamp(UnbiasedTime.Instance.Now()
                                   .Add(new TimeSpan(2, 0, 0)));
                    }
                    else
                    {
                         GameManager.Instance.timeCountThungRac =
                              GameManager.Instance.timeCountThungRac.Add(new TimeSpan(4, 0, 0));
                         GameManager.Instance.dataConfig.timeThungRac =
                              GameManager.Instance.WriteTimestamp(UnbiasedTime.Instance.Now()
                                   .Add(new TimeSpan(4, 0, 0)));
                    }

                    StartCoroutine(run());
                    uIControl.timeThungRactxt.gameObject.SetActive(true);
                    uIControl.timeThungRactxt.text = GameManager.Instance.timeCountThungRac.Hours.ToString("00") + ":" +
                                                     GameManager.Instance.timeCountThungRac.Minutes.ToString("00") + ":" +
                                                     GameManager.Instance.timeCountThungRac.Seconds.ToString("00");
                    StartCoroutine(GameManager.Instance.CountDownThungRac());
               }
               else
               {
                    anim.SetInteger("type",0);  Debug.Log(this.gameObject.name);
               }
             
          }
     }

     /// <summary>
     /// Spawns six gems at the bin, 0.1 seconds apart, so the burst lasts about 0.6 seconds.
     /// </summary>
     IEnumerator run()
     {
          for (int i = 0; i < 6; i++)
          {
               GameManager.Instance.InitGem(this.gameObject.transform);
               yield return new WaitForSeconds(0.1f);
          }
     }
}
