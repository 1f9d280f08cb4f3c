using UnityEngine;
// This script allows you to put little annotations in your hierarchy. 

[AddComponentMenu("DecorationInHierarchy")]
public class DecorationInHierarchy : MonoBehaviour
{

    public Texture icon;
    public Color backgroundColor = new Color(0.5f, 0.5f,0.5f, 0.5f);
    public bool applyCustomColorText;
    public Color textColor;

    public string CustomTextYouMayEnter;
    /// <summary>
    /// The icon image is looked up by file name, so renaming it breaks the marker.
    /// </summary>
    void OnDrawGizmos()
    {
        //name of your script
        Gizmos.DrawIcon(transform.position, "DecorationInHierarchy.png");
    }
}
