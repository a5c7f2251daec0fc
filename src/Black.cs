/*
 * Drives the black character: Start gives it the BLACK colour, and each arrow-key press calls
 * Character.Move with the matching world direction.
 */
using UnityEngine;
using Input = UnityEngine.Input;


public class Black : Character
{
    private void Start()
    {
        characterColor = TileColor.BLACK;
    }

    private void Update()
    {
        // Key presses made while a step tween runs or while CanMove is off are dropped, not
        // queued.
        if (isMoving || !CanMove) return;
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                Move(Vector3.forward);
            }

            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                Move(Vector3.back);
            }

            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                Move(Vector3.left);
            }

            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                Move(Vector3.right);
            }
        }
    }
}
