/*
 * Turns the sword toward the mouse, limited to an arc on the player's facing side, and mirrors its
 * x scale to match that facing.
 */
using UnityEngine;

public class SwordRotateManager : MonoBehaviour
{
    public float moveSpeed = 6f;
    [Header("Facing Left")]
    public float minAngleL = 10f, maxAngleL = 160f;
    [Header("Facing Right")]
    public float maxAngleR = -10f, minAngleR = -160f;

    public PlayerController controller;

    [SerializeField] private float angle;
    private bool checkConstraints(float a)
    {
        return !controller.facingRight && (minAngleL <= a && a <= maxAngleL)
            || controller.facingRight && (minAngleR <= a && a <= maxAngleR);
    }

    private float findClosestConstraint(float a, bool invert)
    {
        invert = invert ? !controller.facingRight : controller.facingRight;

        if (invert)
        {
            print(a + " " + maxAngleR + " " + minAngleR);
            return (maxAngleR - a < a - minAngleR) ? -maxAngleR : -minAngleR;
        }
        else
        {
            print(a + " " + maxAngleL + " " + minAngleL);
            return (maxAngleL - a < a - minAngleL) ? -maxAngleL : -minAngleL;
        }

    }

    private void setRotation(float a)
    {
        transform.rotation = Quaternion.Euler(0, 0, a);
    }

    void Update()
    {
        Vector3 mousePos = Input.mousePosition;
        Vector3 target = Camera.main.ScreenToWorldPoint(mousePos);

        // After subtracting 90 and wrapping, 0 means pointing up and the angle lies in (-180,
        // 180]; for example, the mouse to the left gives 90, to the right -90, and straight down
        // 180.
        angle = Mathf.Atan2(target.y - transform.position.y, target.x - transform.position.x) * Mathf.Rad2Deg - 90f;
        angle += (angle <= -180) ? 360 : 0;

        // The magnitude of the x scale, made negative while facing right.
        float sign = Mathf.Abs(transform.localScale.x) * (controller.facingRight ? -1 : 1);


        if (checkConstraints(angle))
        {
            setRotation(angle + 90);
        }
        else if (sign != transform.localScale.x)
        {
            // This runs only on the frame the facing changes and snaps to a negated bound of the
            // other side's arc; otherwise an out-of-range angle leaves the previous rotation in
            // place.
            setRotation(findClosestConstraint(angle, true) + 90);
        }
        transform.localScale = new Vector3(sign, transform.localScale.y, transform.localScale.z);
    }
}
