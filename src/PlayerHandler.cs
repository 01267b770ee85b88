using UnityEngine;

/// <summary>
/// The player figure. A moving touch sets GameManager.Speed; each frame the figure turns by Speed
/// degrees, and each full turn adds 1 to GameManager.Count.
/// </summary>
public class PlayerHandler : MonoBehaviour
{
    private float turned;

	void Update () {
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            // Through the property, so play restarts.
            GameManager.Instance.Speed = Input.GetTouch(0).deltaPosition.magnitude;
        }
        float speed = GameManager.Instance.Speed;
        transform.Rotate(0, 0, speed);
        turned += speed;
        while (turned >= 360)
        {
            turned -= 360;
            GameManager.Instance.Count += 1;
        }
    }
}
