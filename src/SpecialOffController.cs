/*
 * Each frame checks the special-offer times, stored as tick strings in playerConfiguration. The
 * object hides itself if the offer was bought on the current day or later, if the start lies in
 * the future, or once the duration has run out. It also builds the remaining time in h:mm:ss form.
 */
using UnityEngine;
using System;

public class SpecialOffController : MonoBehaviour
{
	public GameEntry gameEntry;
	
	private void Start ()
	{
		
	}

	private void Update ()
	{
		DateTime t1 = DateTime.Now;
		DateTime t2 = t1.ToLocalTime();
		
		// Ticks are 100 ns, so dividing by 10,000,000 gives seconds and /60/60/24 gives whole
		// days. A purchase on the same day therefore counts. long.Parse throws if the stored
		// string is not numeric.
		long nowInMinute = t2.Ticks / 10000000 / 60 / 60 / 24;
		long lastInMinute =
			(long.Parse(GameZomSetting.GetInstance().playerConfiguration.lastSpecialOffBuyTime)) / 10000000 / 60 / 60 / 24;
		
		if (lastInMinute >= nowInMinute)
		{
			//已购买，隐藏
			gameObject.SetActive(false);
		}
		
		DateTime t = DateTime.Now;
		long now = t.ToLocalTime().Ticks / 10000000;
		long startTime = (long.Parse(GameZomSetting.GetInstance().playerConfiguration.specialOffStartTime)) / 10000000;
		long passed = now - startTime;
		if (passed < 0)
		{
			Debug.Log("passed<0:" + passed);
			gameObject.SetActive(false);
			return;
		}
		
		// Remaining seconds. Example: 120 minutes with 3000 s passed leaves 4200, which gives hour
		// 1, min 10, sec 0, or "1:10:00".
		long delta = GameZomSetting.GetInstance().playerConfiguration.specialOffDurationMin * 60 - passed;//秒
		
		// Once the time has expired, the object hides and delta is clamped to 0, but formatting
		// still runs because there is no return here.
		if (delta < 0)
		{
			Debug.Log("delta<0:" + delta + " passed:" + passed);
			gameObject.SetActive(false);
			delta = 0;
		}
		
		int hour = 0;
		int min = 0;
		int sec = 0;
		
		if (delta > 0)
		{
			hour = (int)(delta / 60 / 60);
			min = (int)((delta) / 60 % 60);
			sec = (int)((delta) % 60);
		}
		
		string hourString = hour.ToString();
		string minString = min.ToString();
		string secString = sec.ToString();
		if (minString.Length == 1)
		{
			minString = "0"+minString;
		}
		if (secString.Length==1)
		{
			secString = "0"+secString;
		}
		
	  String[] tempAry = {hourString,":",minString,":",secString};
	}
}
