using UnityEngine;

/// <summary>
/// Plays the game's sounds, one AudioSource each, set in the scene. The object survives scene loads.
/// </summary>
public class SoundManager : MonoBehaviour
{
	//reference to this script
	private static SoundManager instance;
	public static SoundManager Instance
	{
		get
		{
			//this variable checks if it has not been initialized, do so.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
			}

			return instance;
		}
	}

	public AudioSource buttonClick, itemUnlocked, itemPlaced, locked, pageTurning, calculateWin, calculating;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void Play_ButtonClick()
	{
		buttonClick.Play();
	}

	public void Play_ItemUnlocked()
	{
		itemUnlocked.Play();
	}

	public void Play_ItemPlaced()
	{
		itemPlaced.Play();
	}

	public void Play_Locked()
	{
		locked.Play();
	}

	public void Play_PageTurning()
	{
		pageTurning.Play();
	}

	public void Play_CalculateWin()
	{
		calculateWin.Play();
	}

	public void Play_Calculating()
	{
		calculating.Play();
	}

	public void Stop_Calculating()
	{
		calculating.Stop();
	}
}
