/*
 * Draws an on-screen arrow toward this object. Start reparents the pointer to the canvas rect at
 * its centre. Each frame the target's screen position is mapped to canvas coordinates, clamped to
 * a box inside the canvas edge, and rotated to match its direction from the centre. The arrow is
 * hidden when the distance measure exceeds 400.
 */
using UnityEngine;

public class PortalPointer : MonoBehaviour
{
    [SerializeField] private RectTransform rectTransform;
    Vector2 uiOffset;
    [SerializeField] private RectTransform pointerImageTran;
    [SerializeField] private Transform pointerTran;

    private float maxDistanceToShowFrom = 400;

    void Start()
    {
        pointerTran.transform.parent = rectTransform.transform;

        pointerTran.SetAsFirstSibling();

        pointerTran.transform.localPosition = Vector3.zero;
        pointerTran.localScale = Vector3.one;
        pointerImageTran.localScale = Vector3.one;
    }

    private void Update()
    {
        if (Camera.main != null)
        {
            // MoveTowards caps the projected point at 300 units from the camera, along the line to
            // the target.
            Vector2 viewportPos = Camera.main.WorldToViewportPoint(Vector3.MoveTowards(Camera.main.transform.position, transform.position, 300));

            // Viewport 0..1 is recentred on the canvas middle: a width of 1000 and x of 0.75 give
            // 750 - 500 = 250.
            Vector2 canvasPos = new Vector2(viewportPos.x * rectTransform.sizeDelta.x - (rectTransform.sizeDelta.x * 0.5f), viewportPos.y * rectTransform.sizeDelta.y - (rectTransform.sizeDelta.y * 0.5f));

            // Full distance minus the vertical gap: a target 500 away and 300 above gives 200, so
            // the arrow is shown.
            float distance = Mathf.Abs((Camera.main.transform.position - transform.position).magnitude - Mathf.Abs(Camera.main.transform.position.y - transform.position.y));

            if (distance > maxDistanceToShowFrom)
            {
                pointerImageTran.gameObject.SetActive(false);
            }
            else
            {
                pointerImageTran.gameObject.SetActive(true);
            }

            // The half-extents are 44.5% of the rect, so with a width of 1000 the arrow stays
            // within ±445.
            var bounds = new Bounds(Vector3.zero, new Vector3(rectTransform.rect.width * 0.89f, rectTransform.rect.height * 0.89f, 0f));

            pointerImageTran.anchoredPosition = bounds.ClosestPoint(canvasPos);

            float angle = Mathf.Atan2(pointerImageTran.anchoredPosition.y, pointerImageTran.anchoredPosition.x) * Mathf.Rad2Deg;

            pointerImageTran.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + 90));
        }
    }
}
