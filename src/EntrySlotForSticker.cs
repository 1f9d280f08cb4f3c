/*
 * Stores a dropped sticker in this UI slot: when a collider tagged "Sticker" enters its 2D
 * trigger, the slot copies that sticker's sprite, records the diary's current drag index, hides
 * the sticker and clears the diary's selection. ClearSticker undoes this by copying the sprite of
 * the sibling "ImageRef" and setting the index back to -1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;

public class EntrySlotForSticker : MonoBehaviour
{
    private bool stickerApplied = false;

    [HideInInspector]
    public int indexOfSticker = -1;

    void Start()
    {

    }
    void OnTriggerEnter2D(Collider2D col)
    {

        if (col.transform.CompareTag("Sticker") == true)
        {
            indexOfSticker = S2_MyDiary.Instance.indexOfDraggableObject; // sticker icon's arrangement indx in icons folder
            GetComponent<Image>().sprite = col.GetComponent<Image>().sprite;
            col.gameObject.SetActive(false);
            S2_MyDiary.Instance.selectedSticker = null;
            stickerApplied = true;
            SoundManager.Instance.Play_ItemPlaced();
        }
    }

    public void ClearSticker()
    {
        // A slot that has not taken a sticker is left unchanged.
        if (stickerApplied)
        {
            indexOfSticker = -1; // sticker icon's arrangement indx in icons folder
            stickerApplied = false;

            GetComponent<Image>().sprite = transform.parent.Find("ImageRef").GetComponent<Image>().sprite;
        }
    }
}
