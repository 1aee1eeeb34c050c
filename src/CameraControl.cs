/*
 * Moves an orthographic camera over a square area from 0 to 64 world units on both axes and keeps
 * the view inside it, whether by local translation, instant placement or a smoothed glide. Every
 * move passes through ClampPosition, whose bounds SetOrthographicSize recomputes from the view
 * size and the screen aspect; Awake calls it so the bounds exist before the first clamp. Lock
 * turns Translate, SetPosition, Lerp and SetOrthographicSize into no-ops, though a glide already
 * running still finishes. Each move also sets the child audio listener's local z to camera y minus
 * the starting z.
 */
using System.Collections;
using UnityEngine;
public class CameraControl:MonoBehaviour   
{
    public static CameraControl instance;
    Camera camera;
    public Transform audioListener;
   float gridMax = 64;
   float gridMin = 0;
   float camMinX = 0;
    float camMinY = 0;
    float camMaxX = 0;
    float camMaxY = 0;
   float cameraZ = -10;
    float screenRatio;
    bool cameraLock = false;
   Coroutine lerpRoutine;
    public void Lock() => cameraLock = true;
    public void UnLock() => cameraLock = false;
    private void Awake()
    {
        instance = this;
        camera = this.GetComponent<Camera>();
        cameraZ = camera.transform.position.z;
        // The aspect is read only once here, and the x bounds are built from this stored value.
        screenRatio = (float)Screen.width / (float)Screen.height;
        SetOrthographicSize(camera.orthographicSize);
    }
    public void Translate(Vector3 amount)
    {
        if (cameraLock)
            return;
        if (lerpRoutine != null)
            StopCoroutine(lerpRoutine);
        camera.transform.Translate(amount);
        camera.transform.position = ClampPosition(camera.transform.position);
        // With a starting z of -10 and the camera at y 20, the listener sits at local z 30, so its
        // depth follows the camera's height.
        audioListener.transform.localPosition = new Vector3(0, 0, camera.transform.position.y -cameraZ);
    }
    public void SetPosition(Vector3 worldPosition)
    {
        if (cameraLock)
            return;
        worldPosition = ClampPosition(worldPosition);
        camera.transform.position = worldPosition;
        audioListener.transform.localPosition = new Vector3(0, 0, camera.transform.position.y - cameraZ);
    }
    public void Lerp(Vector3 worldPosition)
    {
        if (cameraLock)
            return;
        worldPosition = ClampPosition(worldPosition);
        if (lerpRoutine != null)
            StopCoroutine(lerpRoutine);
        lerpRoutine = StartCoroutine(LerpRoutine(worldPosition));
    }
    public void SetOrthographicSize(float oSize)
    {
        if (cameraLock)
            return;
        camera.orthographicSize = oSize;
        // Half the view width is oSize times the aspect, so the centre must stay that far from
        // each edge: oSize 5 at a 16:9 aspect allows x from about 8.89 to 55.11 and y from 5 to
        // 59.
        this.camMaxX = this.gridMax - oSize * screenRatio;
        this.camMinX = this.gridMin + oSize * screenRatio;
        this.camMaxY = this.gridMax - oSize;
        this.camMinY = this.gridMin + oSize;
        camera.transform.position = ClampPosition(camera.transform.position);
        audioListener.transform.localPosition = new Vector3(0, 0, camera.transform.position.y - cameraZ);
    }
    IEnumerator LerpRoutine(Vector3 worldPosition)
    {
        float timer = 0f;
        while (true)
        {
            timer += Time.deltaTime;
            // Each frame closes 10% of the remaining gap, which never fully reaches the target, so
            // once more than one second has passed the position snaps to it.
            if (timer > 1f)
            {
                camera.transform.position = worldPosition;
                audioListener.transform.localPosition = new Vector3(0, 0, camera.transform.position.y - cameraZ);
                break;
            }
            camera.transform.position = Vector3.Lerp(camera.transform.position, worldPosition, 0.1f);
            audioListener.transform.localPosition = new Vector3(0, 0, camera.transform.position.y - cameraZ);
            yield return null;
        }
    }
    Vector3 ClampPosition(Vector3 worldPosition)
    {
        worldPosition.x = Mathf.Clamp(worldPosition.x, camMinX, camMaxX);
        worldPosition.y = Mathf.Clamp(worldPosition.y, camMinY, camMaxY);
        // z is forced back to the camera's starting depth, so callers may pass any z.
        worldPosition.z = cameraZ;
        return worldPosition;
    }
}
