using UnityEngine;

/// <summary>
/// Player movements
/// </summary>
public class EyeverwingMovements : MonoBehaviour
{
    //speed to go towards mouse point
    [SerializeField]
    private float moveSpeed = 10f;

    // Update is called once per frame
    void Update()
    {
        //Checks if the mouse is down
        if (Input.GetMouseButton(0))
        {
            //moves into line with the mouse point on the y axis
            transform.position = Vector3.MoveTowards(transform.position,
                   new Vector3(transform.position.x,
                   Mathf.Min(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, -transform.position.z)).y, 12.5f)
                   , transform.position.z), moveSpeed * Time.deltaTime);
        }
    }
}
