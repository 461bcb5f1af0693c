// Stand-in for the player-controller kit: plain components holding the fields the game's scripts
// read and write. In a real scene the kit moves the player, fights and sets these; here the host does.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100;
}

public class FPSRigidBodyWalker : MonoBehaviour
{
    public bool grounded = true;
    public float landStartTime;
}

public class CameraControl : MonoBehaviour
{
    public GameObject playerObj;
}

public class PlayerWeapons : MonoBehaviour
{
    public WeaponBehavior CurrentWeaponBehaviorComponent;
}

public class WeaponBehavior : MonoBehaviour
{
    public int ammo;
}

public class CharacterDamage : MonoBehaviour
{
    public float hitPoints = 100;
    public bool isDeath;
}

public class NPCAttack : MonoBehaviour
{
    public bool IsAttack;
    public bool IsAttackTwo;
}
