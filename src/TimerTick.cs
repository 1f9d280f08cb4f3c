using UnityEngine;
using System.Collections;

/// <summary>
/// Counts the remaining times of GlobalVariables down once a second while their shouldTickFor flag
/// is on, and keeps them in PlayerPrefs as floats, as GlobalVariables saves them on pause.
/// </summary>
public class TimerTick : MonoBehaviour
{
	//reference to this script
	private static TimerTick instance;
	public static TimerTick Instance
	{
		get
		{
			//this variable checks if it has not been initialized, do so.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(TimerTick)) as TimerTick;
			}

			return instance;
		}
	}

	//Build index of the scene the timer belongs to; GlobalVariables saves on pause outside of it
	public static int timerScene;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		timerScene = Application.loadedLevel;

		if (PlayerPrefs.HasKey("RTLC"))
		{
			GlobalVariables.remainingTimeLoveCalculator = (int)PlayerPrefs.GetFloat("RTLC");
		}
		if (PlayerPrefs.HasKey("RTZM"))
		{
			GlobalVariables.remainingTimeZodiacMatch = (int)PlayerPrefs.GetFloat("RTZM");
		}
		if (PlayerPrefs.HasKey("RTSC"))
		{
			GlobalVariables.remainingTimeSecurityCheck = (int)PlayerPrefs.GetFloat("RTSC");
		}
	}

	void Start()
	{
		StartCoroutine("Tick");
	}

	IEnumerator Tick()
	{
		while (true)
		{
			yield return new WaitForSeconds(1);

			if (GlobalVariables.shouldTickForLoveCalculator && GlobalVariables.remainingTimeLoveCalculator > 0)
			{
				GlobalVariables.remainingTimeLoveCalculator--;
			}
			if (GlobalVariables.shouldTickForZodiacMatch && GlobalVariables.remainingTimeZodiacMatch > 0)
			{
				GlobalVariables.remainingTimeZodiacMatch--;
			}
			if (GlobalVariables.shouldTickForSecurityCheck && GlobalVariables.remainingTimeSecurityCheck > 0)
			{
				GlobalVariables.remainingTimeSecurityCheck--;
			}
		}
	}

	public void SaveParameters()
	{
		PlayerPrefs.SetFloat("RTLC", GlobalVariables.remainingTimeLoveCalculator);
		PlayerPrefs.SetFloat("RTZM", GlobalVariables.remainingTimeZodiacMatch);
		PlayerPrefs.SetFloat("RTSC", GlobalVariables.remainingTimeSecurityCheck);
		PlayerPrefs.Save();
	}
}
