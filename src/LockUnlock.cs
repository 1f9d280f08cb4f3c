/*
 * Plays the unlock sequence when the key's tip enters the keyhole trigger while the main menu
 * reports it as dragged or auto-moving: it seats the key, fades lock and key out, then calls
 * OpenDiary.
 */
using UnityEngine;
using System.Collections;

public class LockUnlock : MonoBehaviour
{
	Transform keyHole,key,lockHolder;

	void Start()
	{
		keyHole = transform.GetChild(0);
		lockHolder = transform.parent;
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.CompareTag("KeyTop"))
		{
			if(S0_MainMenu.Instance.keyDragging || S0_MainMenu.Instance.keyAutoMove)
			{
				S0_MainMenu.Instance.keyDragging = false;

				key = col.transform.parent;
				StartCoroutine("KeyIntoKeyHole");
			}
		}
	}

	IEnumerator KeyIntoKeyHole()
	{
		S0_MainMenu.Instance.cannotClickOnKeyAnymore = true;
		StartCoroutine(S0_MainMenu.Instance.FadeOutPlay());
		S0_MainMenu.Instance.keyAutoMove = false;

		// Offset from the key root to its ObjUp child, so the move ends with ObjUp, not the root,
		// on the keyhole.
		Vector3 offset = key.position - key.Find("ObjUp").position;
		key.Find("ObjUp").GetComponent<Animator>().Play("RotateKey");

		while(key.position != keyHole.position + offset)
		{
			key.position = Vector3.MoveTowards(key.position, keyHole.position + offset, Time.deltaTime*20.0f);
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		// At 2 per second a fully opaque group fades out in 0.5 seconds.
		while(lockHolder.GetComponent<CanvasGroup>().alpha > 0)
		{
			lockHolder.GetComponent<CanvasGroup>().alpha = Mathf.MoveTowards(lockHolder.GetComponent<CanvasGroup>().alpha, 0, Time.deltaTime*2.0f);
			key.GetComponent<CanvasGroup>().alpha = Mathf.MoveTowards(key.GetComponent<CanvasGroup>().alpha, 0, Time.deltaTime*2.0f);
			yield return null;
		}

		S0_MainMenu.Instance.OpenDiary();
	}
}
