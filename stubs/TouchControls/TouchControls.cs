// Stand-in for the touch-control kit: a joystick, a button and a touch pad that raise their events
// when the host's finger drags, presses or releases them.
using UnityEngine;
using UnityEngine.Events;

public class ETCJoystick : MonoBehaviour
{
    public UnityEvent onMoveStart = new UnityEvent();
    public UnityEvent<Vector2> onMove = new UnityEvent<Vector2>();
    public UnityEvent onMoveEnd = new UnityEvent();
    public UnityEvent onTouchStart = new UnityEvent();
    public UnityEvent onTouchUp = new UnityEvent();
    private bool touched;
    private bool moved;

    public void Drag(Vector2 axis)
    {
        if (!touched)
        {
            touched = true;
            onTouchStart.Invoke();
        }
        if (axis.magnitude > 0 && !moved)
        {
            moved = true;
            onMoveStart.Invoke();
        }
        if (moved)
            onMove.Invoke(axis);
    }

    public void Release()
    {
        if (moved)
            onMoveEnd.Invoke();
        if (touched)
            onTouchUp.Invoke();
        touched = false;
        moved = false;
    }
}

public class ETCButton : MonoBehaviour
{
    public UnityEvent onDown = new UnityEvent();
    public UnityEvent onUp = new UnityEvent();

    public void Press()
    {
        onDown.Invoke();
    }

    public void Release()
    {
        onUp.Invoke();
    }
}

public class ETCTouchPad : MonoBehaviour
{
    public UnityEvent<Vector2> onMove = new UnityEvent<Vector2>();
    public UnityEvent onMoveEnd = new UnityEvent();

    public void Drag(Vector2 delta)
    {
        onMove.Invoke(delta);
    }

    public void Release()
    {
        onMoveEnd.Invoke();
    }
}
