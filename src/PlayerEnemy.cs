/*
 * Holds a unit's side and team colour and, for players, its unit kind and the two colours it deals
 * bonus or reduced damage against. Movement reads these when firing. For enemies, Start spawns a
 * marker canvas at Position as a child of the unit and tints it with the unit's colour.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class PlayerEnemy : MonoBehaviour
{
    public Type ObjectType;

    [ShowIf("ObjectType",Type.Player)]
    public UnitType _unitType;
    public TeamColor MyColor;

    /// <summary>
    /// Movement.ShootEvent copies this and NegativeDamage into every bullet a player fires,
    /// together with the 20 percent defaults.
    /// </summary>
    [ShowIf("ObjectType",Type.Player)]
    public TeamColor BonusDamage;

    [ShowIf("ObjectType",Type.Player)]
    public TeamColor NegativeDamage;
    
    [ShowIf("ObjectType",Type.Enemy)]
    public GameObject Canvas;
    [ShowIf("ObjectType",Type.Enemy)]
    public RectTransform Position;

    /// <summary>
    /// The spawned enemy marker, kept to tint it right after creation.
    /// </summary>
    GameObject Obj;

    public enum UnitType 
    {
        UnitA,
        UnitB,
        UnitC,
        UnitD
    }

    public enum Type { Player, Enemy }

    public enum TeamColor 
    {
        Red,
        Blue,
        Green,
        Yellow,
        Purple
    }

    void Start()
    {
        if (ObjectType == Type.Enemy)
        {
            // Parenting to this transform makes the marker follow the unit and be destroyed with
            // it.
            Obj = Instantiate(Canvas, Position.position, Quaternion.identity, transform);

            // Covers all five colours, and relies on the canvas prefab having an Image on its
            // first child.
            switch (MyColor)
            {
                case TeamColor.Blue:
                    Obj.transform.GetChild(0).GetComponent<Image>().color = Color.blue;
                    break;
                case TeamColor.Green:
                    Obj.transform.GetChild(0).GetComponent<Image>().color = Color.green;
                    break;
                case TeamColor.Purple:
                    // Unity's Color has no purple preset, so it is built from RGB components.
                    Obj.transform.GetChild(0).GetComponent<Image>().color = new Color(128f / 255f, 0f, 128f / 255f);
                    break;
                case TeamColor.Red:
                    Obj.transform.GetChild(0).GetComponent<Image>().color = Color.red;
                    break;
                case TeamColor.Yellow:
                    Obj.transform.GetChild(0).GetComponent<Image>().color = Color.yellow;
                    break;
            }
        }     
    }
}
