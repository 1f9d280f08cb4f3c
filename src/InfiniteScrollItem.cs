/*
 * Keeps a vertical list of items scrolling endlessly by recycling them. Every frame, each item
 * compares its world-space edges with the edges of the mask two levels up. When an item leaves the
 * mask entirely, it jumps to the opposite end of the list. All items share the mask, its limits
 * and the current top and bottom items through static fields, so a single list can use this script
 * at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfiniteScrollItem : MonoBehaviour {

    //static var
    static RectTransform maskObject;
    /// <summary>
    /// World-space y of the mask edges. Awake's estimate is replaced in Start by the mask's real
    /// corners.
    /// </summary>
    static float maskUpperLimit;
    static float maskLowerLimit;

    //private vars
    RectTransform rectTransform;
    Vector3[] rectPoints;
    Vector3[] rectPointMask;
    float cellHeight;
    float spacing;

    /// <summary>
    /// Each item's Awake sets these to the parent's first and last child. After that, recycled
    /// items take over these roles.
    /// </summary>
    public static RectTransform topObject;
    public static RectTransform bottomObject;

    void Awake()
    {
        rectPoints = new Vector3[4];
        rectPointMask = new Vector3[4];

        rectTransform = GetComponent<RectTransform>();

        //get cell height
        cellHeight = transform.parent.GetComponent<GridLayoutGroup>().cellSize.y;
        spacing = transform.parent.GetComponent<GridLayoutGroup>().spacing.y;

        //set the mask object and its limits
        maskObject = transform.parent.parent.GetComponent<RectTransform>();
        maskUpperLimit = maskObject.TransformPoint(maskObject.anchoredPosition).y + maskObject.sizeDelta.y / 2;
        maskLowerLimit = maskObject.TransformPoint(maskObject.anchoredPosition).y - maskObject.sizeDelta.y / 2;

        // set the top and bottom element
        topObject = transform.parent.GetChild(0).GetComponent<RectTransform>();
        bottomObject = transform.parent.GetChild(transform.parent.childCount - 1).GetComponent<RectTransform>();
        Debug.Log("MASK UP: " + maskUpperLimit + ", MASK DOWN: " + maskLowerLimit + ", spacing : " + spacing + ", top: "  + topObject + ", bottom: " + bottomObject);
    }

    // Use this for initialization
    void Start()
    {
        
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right in that order, so
        // index 1 is the top edge and index 0 is the bottom.
        maskObject.GetWorldCorners(rectPointMask);
        maskUpperLimit = rectPointMask[1].y;
        maskLowerLimit = rectPointMask[0].y;
        Debug.Log("MASK UP: " + maskUpperLimit + ", MASK DOWN: " + maskLowerLimit);

        Debug.Log("NAME: " + rectTransform.name + ", scale: " + cellHeight + ", recttr: " + rectTransform.anchoredPosition + ", pos: " + transform.position);
        
    }

    // Update is called once per frame
    void Update()
    {
        CheckPosition();
    }


    void CheckPosition()
    {
        //from the rect transform world space, get the corners
        rectTransform.GetWorldCorners(rectPoints);

        //get the object corners
        float itemUpperLimit = rectPoints[1].y;
        float itemLowerLimit = rectPoints[0].y;

        if (transform.name == "Button3") {
            Debug.Log("NAME: " + rectTransform.name + ", down: " + itemLowerLimit + ", masklowerlimit: " + maskLowerLimit + ", pos: " + transform.position.y);
        }
        
        //compare item position to the mask position
        if (itemLowerLimit > maskUpperLimit)
        {
            // One row step is cell height plus spacing. For example, with a cell of 100 and
            // spacing of 10, the item lands 110 below the current bottom item.
            rectTransform.anchoredPosition = bottomObject.anchoredPosition - new Vector2(0, cellHeight + spacing);
            bottomObject = rectTransform;
            // The next sibling, wrapping around, becomes the top. With 5 children, moving index 4
            // makes index 0 the top.
            topObject = transform.parent.GetChild((transform.GetSiblingIndex() + 1) % transform.parent.childCount).GetComponent<RectTransform>();
        }
        else if (itemUpperLimit < maskLowerLimit)
        {
            rectTransform.anchoredPosition = topObject.anchoredPosition + new Vector2(0, cellHeight + spacing);
            topObject = rectTransform;
            // Adding childCount before subtracting keeps the index from going negative. With 5
            // children, index 0 gives (0+4)%5 = 4.
            bottomObject = transform.parent.GetChild((transform.GetSiblingIndex() + transform.parent.childCount - 1) % transform.parent.childCount).GetComponent<RectTransform>();
        }
        else
        {
            // the item is within the mask
            GetComponent<Image>().color = Color.white;

            
        }

    }
}
