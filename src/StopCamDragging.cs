/*
 * Handles placing a unit by drag: it remembers the start position, shows a Selected marker colored
 * by whether the drop spot is valid, and on release either snaps the unit back or accepts the
 * spot. A spot is rejected when the unit lies outside the Min/Max rectangle or overlaps a collider
 * on one of the named Layers. Trigger events maintain the overlap list, and while checking, Update
 * recomputes the verdict every frame. During a drag, camera panning and this unit's targeting are
 * paused.
 */
using System.Collections.Generic;
using UnityEngine;

public class StopCamDragging : MonoBehaviour {
    Vector3 Pos;
    FieldOfView FOV;
    bool checking;
    public SpriteRenderer Selected;
    public Color HitColor;
    public Color DefaulColor;
    public string[] Layers;
    public int[] LayerIndex;
    List<Collider2D> Colliders = new List<Collider2D>();
    /// <summary>
    /// True means the current spot is rejected, and DragEnd will return the unit to Pos.
    /// </summary>
    bool changeposition = true;
    public float MinX;
    public float MaxX;
    public float MinY;
    public float MaxY;
    void Start () {
		// Overwrites any inspector values with indices looked up from Layers; an unknown name
		// yields -1, which no object's layer matches.
		LayerIndex = new int[Layers.Length];
		for (int i = 0; i < LayerIndex.Length; i++) {
			LayerIndex [i] = LayerMask.NameToLayer (Layers [i]);
		}
        FOV = GetComponent<FieldOfView>();
	}

    public void Dragging(bool value)
    {
        if (value)
        {
            Pos = transform.position;
            Selected.gameObject.SetActive(true);
        }
        // Targeting is switched off at both the start and the end of a drag; only an accepted
        // DragEnd turns it back on.
        FOV.FindTarget = false;
        SpawnPlayer.Instance.IsDragging = value;
    }
    public void DragEnd() {
        if (changeposition)
        {
            // A rejected drop returns the unit and clears the flag, but targeting stays off and
            // QuickDrag remains, so the unit can be dragged again.
            transform.position = Pos;
            changeposition = false;
        }
        else {
            FOV.FindTarget = true;
            // Removing QuickDrag fixes an accepted unit in place.
            Destroy(GetComponent<HedgehogTeam.EasyTouch.QuickDrag>());
        }
        Selected.gameObject.SetActive(false);
    }
    public void DragStarted(bool value)
    {
        checking = value;
    }
    
    void OnTriggerEnter2D(Collider2D col)
    {
        foreach (int i in LayerIndex)
        {
            if (col.gameObject.layer ==i)
            {
                if (!Colliders.Contains(col))
                {
                    Colliders.TrimExcess();
                    Colliders.Add(col);
                }
                if (checking)
                {
                    changeposition = true;
                }
                Selected.color = HitColor;
            }
        }
    }
    void OnTriggerExit2D(Collider2D col)
    {
        foreach (int i in LayerIndex)
        {
            if (col.gameObject.layer ==i)
            {
                if (Colliders.Contains(col))
                {
                    Colliders.Remove(col);
                    Colliders.TrimExcess();
                    
                }
                // The marker returns to the default color only once no blocking collider overlaps.
                if (Colliders.Count == 0)
                {
                    if (checking)
                    {

                        changeposition = false;
                    }
                    Selected.color = DefaulColor;
                }
            }
        }
    }
    /// <summary>
    /// While checking, this runs every frame: a drop is kept only with MinX &lt; x &lt; MaxX,
    /// MinY &lt; y &lt; MaxY and nothing on a blocking layer overlapping the unit.
    /// </summary>
    void Update() {
        // While checking, this rewrites changeposition every frame, so the trigger handlers matter
        // mainly through Colliders; for example, with MaxX 5, x exactly 5 counts as outside and
        // rejects the drop.
        if (checking)
        {
            if (transform.position.x > MinX)
            {
                if (transform.position.x < MaxX)
                {
                    if (transform.position.y > MinY)
                    {
                        if (transform.position.y < MaxY)
                        {
                            changeposition = Colliders.Count > 0;
                            Selected.color = changeposition ? HitColor : DefaulColor;
                            return;
                        }
                    }
                    changeposition = true;
                    Selected.color = HitColor;
                    return;
                }
            }
            changeposition = true;
            Selected.color = HitColor;
        }
    }
}
