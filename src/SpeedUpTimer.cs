/*
 * Fills two UI rows for a Timer: the time left and progress now, and the time left and progress
 * after a speed-up. Both rows read "now" as DateTime.Now shifted by the timer's skipMinutes and
 * show mm:ss, or hh:mm:ss once an hour or more is left.
 */
using UnityEngine;
using CalneNor;
using System;

public class SpeedUpTimer : MonoBehaviour
{
    public TimerCanvas timer;
    public TimerCanvas timerSpeedUp;

    public float speedUpTime = 15f;

    public void  Init(Timer _timer)
    {
        TimeSpan remainingTime = _timer.targetTime - DateTime.Now.AddMinutes(_timer.skipMinutes);

        int hours = 0;
        int mins = (int)(remainingTime.TotalSeconds / 60);
        // Seconds round up, so 59.2 seconds left gives mins 0 and secs 60, which the carry below
        // turns into 01:00.
        int secs = (int)Math.Ceiling(remainingTime.TotalSeconds % 60);

        if (secs == 60)
        {
            secs = 0;
            mins++;
        }

        while (mins >= 60)
        {
            mins -= 60;
            hours++;
        }

        string hourStr = (hours <= 9 ? "0" : "") + hours.ToString("0") + ":";
        timer.timeLeft.text = (hours > 0 ? hourStr : "") + (mins <= 9 ? "0" : "") + mins.ToString("0") + ":" + (secs < 10 ? "0" : "") + secs;

        TimeSpan t = _timer.targetTime - _timer.startTime;

        if (t.TotalSeconds > 0)
        {
            double progress = (((DateTime.Now.AddMinutes(_timer.skipMinutes)) - _timer.startTime).TotalSeconds / t.TotalSeconds);
            // The progress fill slides from x = -158 at the start to 0 at the end; half-way puts
            // it at -79.
            timer.maskedProgress.localPosition = new Vector3(-158 + 158 * (float)progress, 0, 0);
        }

        remainingTime = (_timer.targetTime - (DateTime.Now.AddMinutes(_timer.skipMinutes)));

        DateTime nowAfterSpeedUp;

        // A speed-up skips 30% of the remaining time when at least 67 minutes are left, and a flat
        // 20 minutes otherwise; 100 minutes left becomes 70. At 67 minutes, 30% is 20.1.
        if (remainingTime.TotalMinutes >= 67)
        {
            nowAfterSpeedUp = DateTime.Now.Add(TimeSpan.FromMinutes(remainingTime.TotalMinutes * 0.3));
        }
        else
        {
            nowAfterSpeedUp = DateTime.Now.Add(TimeSpan.FromMinutes(20));
        }

        TimeSpan speedUpTimeSpan = _timer.targetTime - (nowAfterSpeedUp.AddMinutes(_timer.skipMinutes));

        if (speedUpTimeSpan.TotalSeconds > 0)
        {
            hours = 0;
            mins = (int)(speedUpTimeSpan.TotalSeconds / 60);
            secs = (int)Math.Ceiling(speedUpTimeSpan.TotalSeconds % 60);

            if (secs == 60)
            {
                secs = 0;
                mins++;
            }

            while (mins >= 60)
            {
                mins -= 60;
                hours++;
            }

            hourStr = (hours <= 9 ? "0" : "") + hours.ToString("0") + ":";
            timerSpeedUp.timeLeft.text = (hours > 0 ? hourStr : "") + (mins <= 9 ? "0" : "") + mins.ToString("0") + ":" + (secs < 10 ? "0" : "") + secs;

            double progress = (((nowAfterSpeedUp.AddMinutes(_timer.skipMinutes)) - _timer.startTime).TotalSeconds / t.TotalSeconds);
            timerSpeedUp.maskedProgress.localPosition = new Vector3(-158 + 158 * (float)progress, 0, 0);
        }
        else
        {
            // When the speed-up would reach or pass the target, the row shows 00:00 with the fill
            // at its end position.
            timerSpeedUp.timeLeft.text = "00:00";
            timerSpeedUp.maskedProgress.localPosition = new Vector3(0, 0, 0);
        }
    }
}
