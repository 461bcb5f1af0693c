using UnityEngine;

/// <summary>
/// Holds the level's touch controls, which InputControl and Reciprocal listen to.
/// </summary>
public class ControllerPanel : MonoBehaviour
{
    public static ControllerPanel _Instance;

    public ETCJoystick Joystick;
    public ETCJoystick Fire;
    public ETCTouchPad TouchPad;
    public ETCButton Aim;
    public ETCButton Jump;
    public ETCButton Reload;
    public ETCButton AddBlood;
    public ETCButton Switch;
    public ETCButton Grenade;

    private void Awake()
    {
        _Instance = this;
    }
}
