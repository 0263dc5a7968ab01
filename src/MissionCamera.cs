/*
 * Fits an orthographic camera to a checkpoint rectangle, either at once or by a quarter-second
 * eased animation from the camera's current size and position.
 */
using System.Collections;
using Pelnelin;
using UnityEngine;

public class MissionCamera : MonoBehaviour
{
    public Camera cam;
    
    private Rect visibleArea;
    private Rect cameraCenterBounds;
    private Bounds bounds;

    public void Setup(Rect missionBounds, bool animate)
    {
        var camCenter = missionBounds.center;
        var totalBounds = missionBounds.size + Vector2.up*6f;
        
        
        var rectAspectRatio = totalBounds.x / totalBounds.y;
        var cameraApspectRatio = cam.aspect;
        float newSize;
        // A rectangle wider than the screen is fitted by width, otherwise by height. For example,
        // 20x10 bounds become 20x16 with aspect 1.25, so on a 16:9 camera the height wins and the
        // size is 8.
        if (rectAspectRatio > cameraApspectRatio)
        {
            newSize = totalBounds.x / cameraApspectRatio / 2f;
        }
        else
        {
            newSize = totalBounds.y / 2f;
        }

        if (animate)
        {
            StartCoroutine(SetupAnimated(newSize, camCenter));
        }
        else
        {
            cam.orthographicSize = newSize;
            cam.transform.SetXY(camCenter);
        }
    }

    private IEnumerator SetupAnimated(float newSize, Vector2 camCenter)
    {
        var sizeInter =
            new DalInterpolation(cam.orthographicSize, newSize, DalEasing.SmoothStop2);
        var posInter =
            new DalInterpolationV2(cam.transform.position, camCenter, DalEasing.SmoothStop2);

        yield return DalCoroutines.PlayAnimationLoop(.25f, nTime =>
        {
            cam.orthographicSize = sizeInter.Interpolate(nTime);
            cam.transform.SetXY(posInter.Interpolate(nTime));
            return true;
        });
    }
}
