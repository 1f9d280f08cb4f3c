using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class zzzzTest : MonoBehaviour 
{
	public GameObject image1;
	public GameObject image2;
	// The last crop made here, released when the next one takes its place.
	private Texture2D lastCropped;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	public void DoneEditing()
	{
		StartCoroutine ("Finalizing");
	}
	
	IEnumerator Finalizing()
	{	
		// Assumes image2 holds a Texture2D; any other texture type gives null and the log throws.
		Texture2D myTexture = image2.GetComponent<RawImage>().texture as Texture2D;
		Debug.Log ("HEIGHT: "+myTexture.height +", widhtL:"+myTexture.width);
		
		Vector3[] rect = new Vector3[4];
		Vector3[] rect2 = new Vector3[4];
		// Corner order is bottom-left, top-left, top-right, bottom-right, so [0] and [2] span the
		// rectangle.
		image2.GetComponent<RectTransform> ().GetWorldCorners (rect);
		
		for (int i = 0; i < rect.Length; i++)
		{
			rect2[i] = Camera.main.WorldToScreenPoint (rect[i]);
			
			Debug.Log(i +": "+ Camera.main.WorldToScreenPoint(rect[i]));
		}
		
		// ReadPixels must run after rendering finishes, otherwise it reads an incomplete frame.
		yield return new WaitForEndOfFrame ();
		
		// Create a texture the size of the image on screen, RGB24 format
		Texture2D cropped = new Texture2D((int)(rect2[2].x-rect2[0].x), (int)(rect2[2].y-rect2[0].y), TextureFormat.RGB24, false);
		yield return new WaitForEndOfFrame ();
		// Read screen contents into the texture
		cropped.ReadPixels(new Rect(rect2[0].x, rect2[0].y, rect2[2].x-rect2[0].x, rect2[2].y-rect2[0].y), 0, 0, false);
		cropped.Apply();
		
		yield return new WaitForEndOfFrame ();
		
		if (lastCropped != null)
			Destroy (lastCropped);
		lastCropped = cropped;
		this.image1.GetComponent<RawImage>().texture = cropped;
	}
}
