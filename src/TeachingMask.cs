/*
 * Places a circular highlight on the teaching overlay: Init converts the target image's rectangle
 * into the canvas's local space, then passes its center and radius to the overlay image's
 * material.
 */
using UnityEngine;
using UnityEngine.UI;


public class TeachingMask : MonoBehaviour
{
    public Image target;
    public Canvas canvas;

    private Vector4 center;
    private float radius;
    private Material material;

    Vector3[] corners = new Vector3[4];

    void Start()
    {

    }
    public void Init()
    {
        // Without a target or a canvas, the material keeps the values from the previous call.
        if (target == null || canvas == null)
        {
            return;
        }

        target.rectTransform.GetWorldCorners(corners);

        // GetWorldCorners fills bottom-left, top-left, top-right and bottom-right in that order,
        // so corners 0 and 2 span the diagonal and the radius is half of it. Example: a rect
        // measuring 200 by 100 in canvas space gives about 111.8.
        radius = Vector2.Distance(WordToCanvasPos(canvas, corners[0]), WordToCanvasPos(canvas, corners[2])) / 2;
        // The center takes its x from the middle of the bottom edge and its y from the middle of
        // the left edge. Example: corners from (100,50) to (300,150) give (200,100).
        var centerx = corners[0].x + (corners[3].x - corners[0].x) / 2;
        var centery = corners[0].y + (corners[1].y - corners[0].y) / 2;
        Vector3 centerTmp = new Vector3(centerx, centery, 0);


        Vector2 pos = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, centerTmp, canvas.GetComponent<Camera>(), out pos);
        centerTmp = new Vector3(pos.x, pos.y, 0f);

        material = GetComponent<Image>().material;
        material.SetVector("_Center", centerTmp);
        (canvas.transform as RectTransform).GetWorldCorners(corners);
        material.SetFloat("_Silder", radius);

    }
    //将世界坐标转换成canvas坐标
    private Vector2 WordToCanvasPos(Canvas canvas, Vector3 world)
    {
        Vector2 pos = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, world, canvas.GetComponent<Camera>(), out pos);
        return pos;
    }
}
