/*
 * Controls how one debris piece appears at each level. It registers with the LOD manager on Start,
 * begins at zero scale and level Off, and is then driven by the manager through SetLODMode.
 * Entering or leaving Off grows the piece to unit scale or shrinks it to zero over one second.
 * Each level then sets which renderer shows, whether colliders are on, and the Moving flag that
 * the manager reads to decide whether the piece drifts.
 */
using UnityEngine;
using System.Collections;

public class Phase9DebrisLOD : MonoBehaviour
{
    private Collider[] _collies;
    private Collider[] collies
    {
        get
        {
            // Child colliders are gathered once, on first use; colliders added later are not
            // included.
            return _collies ?? (_collies = GetComponentsInChildren<Collider>());
        }
    }

    private Transform _trans;
    public Transform trans
    {
        get
        {
            if (_trans == null)
            {
                _trans = transform;
            }
            return _trans;
        }
    }

    [SerializeField]
    private Phase9DebrisLODManager.LODLevel lodLevel;
    [SerializeField]
    private Renderer highDetail;
    [SerializeField]
    private Renderer lowDetail;

    public bool Moving { get; private set; }
    public bool ShowMarker { get; private set; }

    void Start()
    {
        Phase9DebrisLODManager lod = Hierarchy.GetComponentWithTag<Phase9DebrisLODManager>("LODManager");
        lod.Subscribe(this);

        // Starts invisible at zero scale and grows only when the manager raises the level above
        // Off.
        trans.localScale = Vector3.zero;

        SwitchLODMode(Phase9DebrisLODManager.LODLevel.Off);
    }

    public void SetLODMode(Phase9DebrisLODManager.LODLevel lod)
    {
        // Repeated calls at the same level do nothing, so the manager can call this every batch
        // without restarting the scale animation.
        if (lodLevel == lod) return;

        SwitchLODMode(lod);
    }

    void SwitchLODMode(Phase9DebrisLODManager.LODLevel lod)
    {
        // Compared before lodLevel is overwritten below: only crossings into or out of Off animate
        // the scale, so for example Low to High changes renderers only.
        if (lod == Phase9DebrisLODManager.LODLevel.Off && lodLevel != Phase9DebrisLODManager.LODLevel.Off)
        {
            Shrink();
        }
        else if (lodLevel == Phase9DebrisLODManager.LODLevel.Off && lod != Phase9DebrisLODManager.LODLevel.Off)
        {
            Grow();
        }

        lodLevel = lod;

        switch (lod)
        {
            case Phase9DebrisLODManager.LODLevel.Off:
                SetHighDetail(false);
                SetLowDetail(false);
                SetColliders(false);
                SetMoving(false);
                break;
            case Phase9DebrisLODManager.LODLevel.Low:
                SetLowDetail(true);
                SetHighDetail(false);
                SetColliders(false);
                SetMoving(false);
                break;
            case Phase9DebrisLODManager.LODLevel.High:
                SetLowDetail(false);
                SetHighDetail(true);
                SetColliders(false);
                SetMoving(false);
                break;
            // Moving and Marker set identical state here; only Everything enables the colliders.
            case Phase9DebrisLODManager.LODLevel.Moving:
                SetLowDetail(false);
                SetHighDetail(true);
                SetColliders(false);
                SetMoving(true);
                break;
            case Phase9DebrisLODManager.LODLevel.Marker:
                SetLowDetail(false);
                SetHighDetail(true);
                SetColliders(false);
                SetMoving(true);
                break;
            case Phase9DebrisLODManager.LODLevel.Everything:
                SetLowDetail(false);
                SetHighDetail(true);
                SetColliders(true);
                SetMoving(true);
                break;
        }
    }

    void Shrink()
    {
        StopCoroutine("Scale");
        // Restarted by name, so a grow interrupted by a shrink continues from whatever scale it
        // had reached.
        StartCoroutine("Scale", 0.0f);
    }

    void Grow()
    {
        StopCoroutine("Scale");
        StartCoroutine("Scale", 1.0f);
    }

    IEnumerator Scale(float factor)
    {
        Timer t = new Timer(1.0f);

        // The lerp runs from the scale at the start, so a piece halfway grown at 0.5 shrinks from
        // 0.5 to 0 over a full second.
        Vector3 src = trans.localScale;
        Vector3 dst = new Vector3(factor, factor, factor);

        while (t)
        {
            trans.localScale = Vector3.Lerp(src, dst, t.progress);
            yield return null;
        }

        // Snaps to the exact target once the timer ends, since the last lerp step may stop short
        // of it.
        trans.localScale = dst;
    }

    void SetHighDetail(bool to)
    {
        highDetail.enabled = to;
    }

    void SetLowDetail(bool to)
    {
        lowDetail.enabled = to;
    }

    void SetMoving(bool to)
    {
        Moving = to;
    }

    void SetColliders(bool to)
    {
        foreach (Collider c in collies)
        {
            c.enabled = to;
        }
    }
}
