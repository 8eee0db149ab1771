/*
 * Flies a gift from its position at the time of startMoving to a target transform over one second.
 * It grows from zero to full size on the way and destroys itself on arrival.
 */
using UnityEngine;

/// <summary>
/// A sent gift: grows from nothing while flying to the receiver, then goes away.
/// </summary>
public class GiftScript : MonoBehaviour
{
    const float moveTime = 1f;
    Transform target;
    Vector3 startPosition;
    float elapsed;
    bool isMoving;

    public void startMoving(Transform targetTransform)
    {
        target = targetTransform;
        startPosition = transform.position;
        elapsed = 0f;
        isMoving = true;
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (!isMoving)
        {
            return;
        }
        elapsed += Time.deltaTime;
        // t goes from 0 to 1 over moveTime. After 0.25 s, t is 0.25, so the gift is a quarter
        // grown and a quarter of the way there.
        float t = Mathf.Clamp01(elapsed / moveTime);
        transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, t);
        // The target's position is read every frame, so a moving target is followed.
        transform.position = Vector3.Lerp(startPosition, target.position, t);
        if (t >= 1f)
        {
            isMoving = false;
            Debug.Log("Gift arrived");
            Destroy(gameObject);
        }
    }
}
