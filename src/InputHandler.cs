/*
 * Turns pointer and touch input on the world view into item catching, mode-dependent taps, camera
 * panning and pinch zoom. OnPointerDown starts item catching when a WorldItem collider is under
 * the pointer. OnDrag then either moves the catcher or, with one finger, pans the camera.
 * OnPointerClick counts the gesture as a tap only if the drag recorded by DragToMoveCamera stayed
 * short and small, while Update handles two-finger zoom and pan each frame. The public flags let
 * other code switch off catching, selection and camera movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputHandler : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IDragHandler {
    public static InputHandler instance;
    private Camera mainCamera;

    public bool itemCatchable = true;
    public GameObject itemCatcher;
    public bool objectSelectable = true;
    public bool cameraMovable = true;
    /// <summary>
    /// World units the camera travels per screen height of drag. Twice the orthographic size is the
    /// full visible height, so the view follows the finger one to one. It is recomputed whenever
    /// the zoom changes.
    /// </summary>
    private float dragRate = 18;
    /// <summary>
    /// Pixels dragged and seconds spent dragging since the last click, used to tell a tap from a
    /// drag.
    /// </summary>
    private Vector2 accumulateDelta = Vector2.zero;
    private float accumulateTime = 0;

    private void Awake() {
        instance = this;
        mainCamera = Camera.main;
        dragRate = mainCamera.orthographicSize * 2;
    }

    private bool itemCatchMode = false;

    public void OnPointerClick(PointerEventData eventData) {
        // Zeroing the rate makes a running DragInertiaRoutine stop on its next iteration.
        inertiaRate = 0;

        // Releasing after catching an item only hides the catcher and resets the drag totals; no
        // tap is handled.
        if (itemCatchMode) {
            itemCatchMode = false;
            itemCatcher.SetActive(false);
            accumulateDelta = Vector2.zero;
            accumulateTime = 0;
            return;
        }

        if (!objectSelectable) {
            return;
        }

        // Dividing by screen height makes the threshold independent of resolution. On a
        // 1920-pixel-high screen a 50-pixel drag gives about 0.026, under 0.05, so with under 0.1
        // s of dragging it still counts as a tap.
        accumulateDelta /= Screen.height;

        if (accumulateTime < 0.1f && accumulateDelta.magnitude < 0.05f) {
            switch (UIManager.instance.InputMode) {
                // 일반 모드
                case WorldInputMode.Normal:
                    Worker tappedWorker = WorkerManager.instance.GetWorkerWithWorldPosition(mainCamera.ScreenToWorldPoint(eventData.position));
                    if (tappedWorker != null) {
                        UIManager.instance.OnClickWorker(tappedWorker.Index);
                    }
                    else {
                        World.instance.OnClickWorldPosition_NormalMode(mainCamera.ScreenToWorldPoint(eventData.position));
                    }
                    break;

                case WorldInputMode.Build:
                    World.instance.OnClickWorldPosition_BuildMode(mainCamera.ScreenToWorldPoint(eventData.position));
                    break;

                case WorldInputMode.Collect:
                    World.instance.OnClickWorldPosition_CollectMode(mainCamera.ScreenToWorldPoint(eventData.position));
                    break;
            }
        }
        accumulateDelta = Vector2.zero;
        accumulateTime = 0;
    }

    public void OnPointerDown(PointerEventData eventData) {
        if (!itemCatchable) {
            return;
        }

        // A zero-direction ray tests only the colliders at the touched world point.
        RaycastHit2D hit = Physics2D.Raycast(mainCamera.ScreenToWorldPoint(eventData.position), Vector2.zero);

        if (hit) {
            if (hit.collider.tag == "WorldItem") {
                itemCatchMode = true;
                itemCatcher.transform.position = mainCamera.ScreenToWorldPoint(eventData.position);
                itemCatcher.SetActive(true);
            }
        }
    }

    public void OnDrag(PointerEventData eventData) {
        // Input.touches is empty for mouse input, so mouse drags pass this check; two-finger
        // gestures are left to Update.
        if (Input.touches.Length < 2) {
            if (itemCatchMode) {
                if (!itemCatchable) {
                    return;
                }
                itemCatcher.transform.position = mainCamera.ScreenToWorldPoint(eventData.position);
                return;
            }

            if (!cameraMovable) {
                return;
            }

            DragToMoveCamera(eventData.delta);
        }
    }

    private void DragToMoveCamera(Vector2 dragDelta) {
        accumulateTime += Time.deltaTime;
        accumulateDelta += dragDelta;

        // Negated so the camera moves opposite to the finger and the world appears to move with
        // it.
        Vector2 translateAmount = -dragRate * dragDelta / Screen.height;

        CameraControl.instance.Translate(translateAmount);
    }

    private Coroutine inertiaRoutine = null;
    private float inertiaRate = 0;

    private void InertiaHandling(Vector2 translateAmount) {
        currentInertiaVector = Vector2.Lerp(currentInertiaVector, translateAmount / Time.deltaTime, Time.deltaTime * 10);
        if (inertiaRate < 0.02f) {
            inertiaRate = 1;
            inertiaRoutine = StartCoroutine(DragInertiaRoutine());
        }
        else {
            inertiaRate = 1;
        }
    }

    #region Android

    private float minZoom = 6;
    private float maxZoom = 9;
    private bool zoomFlag = false;
    private Vector2 touchOnePrevPos;
    private Vector2 touchTwoPrevPos;

    private Vector2 currentInertiaVector = Vector2.zero;

    private void Update() {
        if (!cameraMovable) {
            return;
        }

        Touch[] myTouches = Input.touches;

        if (myTouches.Length == 2 && UIManager.instance.currentPanelObject == null) {
            Touch touchOne = myTouches[0];
            Touch touchTwo = myTouches[1];

            // On the first frame of a pinch the previous positions are seeded from the current
            // ones, so the first zoom ratio is 1 and the pan is zero.
            if (!zoomFlag) {
                touchOnePrevPos = touchOne.position;
                touchTwoPrevPos = touchTwo.position;
                zoomFlag = true;
            }


            float prevMagnitude = (mainCamera.ScreenToWorldPoint(touchOnePrevPos) - mainCamera.ScreenToWorldPoint(touchTwoPrevPos)).magnitude;
            float currentMagnitude = (mainCamera.ScreenToWorldPoint(touchOne.position) - mainCamera.ScreenToWorldPoint(touchTwo.position)).magnitude;

            // The size scales by the ratio of old to new finger spacing in world units. With size
            // 8, spacing 4 before and 5 now, the result is 6.4, clamped to the range 6 to 9, so
            // spreading the fingers zooms in.
            CameraControl.instance.SetOrthographicSize(Mathf.Clamp(mainCamera.orthographicSize * prevMagnitude / currentMagnitude, minZoom, maxZoom));
            dragRate = mainCamera.orthographicSize * 2;

            DragToMoveCamera((touchOne.position + touchTwo.position - (touchOnePrevPos + touchTwoPrevPos)) / 2);

            touchOnePrevPos = touchOne.position;
            touchTwoPrevPos = touchTwo.position;
        }
        else {
            zoomFlag = false;
        }
    }

    private IEnumerator DragInertiaRoutine() {
        while (true) {
            CameraControl.instance.Translate(currentInertiaVector * inertiaRate * dragRate / Screen.height);

            inertiaRate = inertiaRate * (1 - Time.deltaTime * 0.2f);

            if (inertiaRate < 0.02f) {
                inertiaRate = 0;
                currentInertiaVector = Vector2.zero;
                break;
            }
            else {
                yield return null;
            }

        }
    }


    #endregion

}
