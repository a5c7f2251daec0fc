using UnityEngine;
using Input = UnityEngine.Input;


public class White : Character
{
    private void Start()
    {
        characterColor = TileColor.WHITE;
    }

    private void Update()
    {
        // Like Black, on W/A/S/D.
        if (isMoving || !CanMove) return;

        if (Input.GetKeyDown(KeyCode.W))
        {
            Move(Vector3.forward);
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            Move(Vector3.back);
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            Move(Vector3.left);
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            Move(Vector3.right);
        }
    }
}
