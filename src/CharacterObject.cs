/*
 * Gives a scene character its look, its movement and its animation commands. MoveTo is the entry
 * point for travel: it starts the walk or run animation, then either slides straight to a near
 * target or asks World for passable start and end nodes, runs A* between them and walks the
 * resulting waypoints. Both movers advance at characterMoveSpeed units per second and write every
 * position through SetPosition, which ties depth to height. Animation calls go to the
 * CharacterRenderer that SetLookID loads, so SetLookID must run before MoveTo or any animation
 * call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class CharacterObject : MonoBehaviour
{
    protected int lookID;
    public int LookID => lookID;
    protected CharacterRenderer charRenderer;
    protected float characterMoveSpeed = 5f;
    protected bool isShowing = true;

    public virtual void SetLookID(int lookID_)
    {
        lookID = lookID_;
        charRenderer = ResourceLoader.instance.LoadCharacterRenderer(lookID, transform);
    }

    public void SetPosition(Vector3 worldPos)
    {
        // Copying y into z makes depth follow vertical position, so a character lower on the
        // screen gets a lower z.
        worldPos.z = worldPos.y;
        transform.position = worldPos;
    }
    public IEnumerator MoveTo(Vector3 destWorldPosition, MoveType moveType)
    {
        charRenderer.Move(moveType);

        // destPosition이 가까우므로 pathfinding 없이 이동.
        if (Vector2.Distance(destWorldPosition, transform.position) < 1.5f)
        {
            yield return StartCoroutine(SimpleMove(destWorldPosition));
        }
        else
        {
            // 이동하는 캐릭터가 위치한 bounding box가 이동제한이 있을수 있으므로,
            // 그렇지 않은 가까운 점으로 startNode로 지정.
            Node startNode = World.instance.FindNearestPassableNode(transform.position);
            // When the position itself yields no passable node, the search restarts from the
            // nearest node and is given the direction from the character to the target; the
            // end-node fallback below passes the reverse direction.
            if (startNode == null)
            {
                Vector2 breakDir = destWorldPosition - transform.position;
                Node nearestNode = World.instance.FindNearestNode(transform.position);
                startNode = World.instance.FindNearestPassableNode(nearestNode, breakDir);
            }

            // destNode도 마찬가지의 방법으로 지정.
            Node destNode = World.instance.FindNearestPassableNode(destWorldPosition);
            if (destNode == null)
            {
                Vector2 breakDir = transform.position - destWorldPosition;
                Node nearestNode = World.instance.FindNearestNode(destWorldPosition);
                destNode = World.instance.FindNearestPassableNode(nearestNode, breakDir);
            }

            // A null result is handled below by a straight move instead of a path walk.
            List<Vector2> path = AStarPathFinder.FindVectorPath(startNode, destNode);

            if (DebugManager.ShowGrid)
            {
                PathRenderer.instance.RenderPath(path);
            }

            // Path가 이동 불가능한 경우 그냥 이동.
            if (path == null)
            {
                yield return StartCoroutine(SimpleMove(destWorldPosition));
            }
            else
            {
                // Pathfinding이므로 path가 가까운 값이 path에 들어간 경우 제거.
                if (path.Count > 1 && Vector2.Distance(path[1], transform.position) < 2)
                    path.RemoveAt(0);
                // Example: for path [A, B, C] with B 1.2 units from the character, A is dropped,
                // leaving [B, C]; if B, now second to last, lies within 2 units of the target, C
                // is replaced by the exact target, otherwise the target is appended after C.
                if (path.Count > 1 && Vector2.Distance(path[path.Count - 2], destWorldPosition) < 2)
                    path[path.Count - 1] = destWorldPosition;
                else
                    path.Add(destWorldPosition);

                yield return StartCoroutine(PathMove(path));
            }
        }
    }
    protected IEnumerator SimpleMove(Vector2 destWorldPosition)
    {
        float distance = Vector2.Distance(transform.position, destWorldPosition);
        float interpolatedValue = 0f;

        SetDirection(destWorldPosition - (Vector2)transform.position);

        Vector2 startWorldPos = transform.position;
        while (true)
        {
            // Adding speed times frame time over the distance keeps the speed constant: 10 units
            // at speed 5 take 2 seconds. A zero distance gives infinity here, which ends the loop
            // at once and lands on the target.
            interpolatedValue += Time.deltaTime * characterMoveSpeed / distance;
            if (interpolatedValue >= 1f)
                break;
            SetPosition(Vector2.Lerp(startWorldPos, destWorldPosition, interpolatedValue));

            yield return null;
        }
        // The last step usually overshoots 1, so the exact target is set after the loop.
        SetPosition(destWorldPosition);
    }

    // PathMove도 내부적으로 SimpleMove를 사용했는데, path의 중간 점까지의 감속을 없애기 위해, 별도로 분리.
    protected IEnumerator PathMove(List<Vector2> path)
    {
        if (path == null)
        {
            Debug.LogError("Can't move - Null path");
            yield break;
        }

        Vector2 startPos = transform.position;
        int currentDestIndex = 0;
        float distanceToNextNode = 0f;
        // Carries the overshoot of one segment into the next so the character does not slow or
        // pause at waypoints.
        float remainMoveFromLast = 0f;
        float interpolatedValue = 0f;
        while (true)
        {
            distanceToNextNode = Vector2.Distance(startPos, path[currentDestIndex]);

            // Repeated or zero-length points are skipped, which also keeps the divisions below
            // from using a zero distance.
            if (distanceToNextNode == 0)
            {
                startPos = path[currentDestIndex];
                currentDestIndex++;
                if (currentDestIndex >= path.Count)
                    break;

                continue;
            }

            SetDirection(path[currentDestIndex] - startPos);
            interpolatedValue = remainMoveFromLast / distanceToNextNode;

            while (true)
            {
                SetPosition(Vector2.Lerp(startPos, path[currentDestIndex], interpolatedValue));
                yield return null;

                interpolatedValue += Time.deltaTime * characterMoveSpeed / distanceToNextNode;
                if (interpolatedValue >= 1)
                {
                    // Example: on a 2-unit segment at speed 5 with 0.1 s frames each step adds
                    // 0.25; reaching 1.1 carries 0.2 units over, so a following 4-unit segment
                    // starts at 0.05.
                    remainMoveFromLast = (interpolatedValue - 1) * distanceToNextNode;
                    break;
                }
            }

            startPos = path[currentDestIndex];

            // At each waypoint reached, the object on the nearest node, if any, reacts to the
            // character passing.
            Node nearestNode = World.instance.FindNearestNode(path[currentDestIndex]);
            if (nearestNode != null && nearestNode.refObject != null)
            {
                nearestNode.refObject.PassingReaction();
            }

            currentDestIndex++;
            if (currentDestIndex >= path.Count)
                break;
        }

        // startPos now holds the last path point, so the character ends exactly on it.
        SetPosition(startPos);
    }

    public bool IsShowing => isShowing;
    public void ShowAnimation()
    {
        charRenderer.Show();
        isShowing = true;
    }
    public void HideAnimation()
    {
        charRenderer.Hide();
        isShowing = false;
    }
    public void SwingAnimation(AnimationDirection direction)
    {
        charRenderer.SetDirection(direction);
        charRenderer.Swing();
    }
    public void IdleAnimation(AnimationDirection direction)
    {
        charRenderer.SetDirection(direction);
        charRenderer.Idle();
        charRenderer.SetFace(0);
    }

    public void IdleAnimationLastDirection()
    {
        charRenderer.Idle();
        charRenderer.SetFace(0);
    }
    public void EatAnimation(Sprite foodSprite)
    {
        charRenderer.SetDirection(AnimationDirection.Front);
        charRenderer.Eat(foodSprite);
    }
    public void SeatAnimation()
    {
        charRenderer.Seat();
    }

    public void SetDirection(Vector2 directionVector)
    {
        AnimationDirection direction;
        // The lines y = x and y = -x split the plane into four wedges: up is Back, down is Front,
        // left is Left and right is Right. For example, (1, 3) gives Back and (2, -5) gives Front.
        // Points on y = x go Right when x is positive and Left otherwise, so (0, 0) gives Left.
        if (directionVector.y > directionVector.x)
        {
            if (directionVector.y > -directionVector.x)
                direction = AnimationDirection.Back;
            else
                direction = AnimationDirection.Left;
        }
        else
        {
            if (directionVector.y < directionVector.x)
            {
                if (directionVector.y >= -directionVector.x)
                    direction = AnimationDirection.Right;
                else
                    direction = AnimationDirection.Front;
            }
            else
            {
                direction = directionVector.x > 0 ? AnimationDirection.Right : AnimationDirection.Left;
            }
        }

        charRenderer.SetDirection(direction);
    }
    public void SetDirection(AnimationDirection direction)
    {
        charRenderer.SetDirection(direction);
    }
}
