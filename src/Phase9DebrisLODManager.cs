/*
 * Assigns each registered debris piece a level of detail from its distance to the player, drifts
 * pieces whose level marks them as moving, and attaches a waypoint marker to pieces near the
 * player and ahead of its facing. Pieces subscribe themselves. A coroutine waits for a
 * "Player"-tagged object and then, each frame, updates a sliding batch of subscribers, while
 * Update moves the current movers by their stored velocities. Clear removes the markers that exist
 * at the time it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Phase9DebrisLODManager : MonoBehaviour
{
    [Serializable]
    public class LODLevelPreset
    {
        public Phase9DebrisLODManager.LODLevel level;
        public float range;

        /// <summary>
        /// A negative value means not yet computed; the square is cached on first read, so changing
        /// range afterwards does not change SqrRange.
        /// </summary>
        private float sqrRange = -1.0f;
        public float SqrRange
        {
            get
            {
                if (sqrRange < 0) sqrRange = range * range;
                return sqrRange;
            }
        }
    }
    public enum LODLevel
    {
        Off,
        Low,
        High,
        Moving,
        Marker,
        Everything
    }

    private Transform _player;
    private Transform player
    {
        get
        {
            if (_player == null)
            {
                // Searched again on every access while no tagged player exists; cached once found.
                GameObject playerGo = GameObject.FindWithTag("Player");
                if (playerGo != null)
                {
                    _player = playerGo.transform;
                }
            }

            return _player;
        }
    }

    private Rigidbody _playerBody;
    private Rigidbody playerBody
    {
        get
        {
            if (_playerBody == null && player != null)
            {
                _playerBody = player.GetComponentInChildren<Rigidbody>();
            }

            return _playerBody;
        }
    }

    [SerializeField]
    private List<LODLevelPreset> presets = new List<LODLevelPreset>();
    [SerializeField]
    private int increment = 10;
    [SerializeField]
    private float markerDistance = 60.0f;

    public GameObject waypoinyPrefab;

    private int startIndex = 0;

    private List<Phase9DebrisLOD> subscribers = new List<Phase9DebrisLOD>();
    private Dictionary<Phase9DebrisLOD, Waypoint> waypoints = new Dictionary<Phase9DebrisLOD, Waypoint>();
    private Dictionary<Phase9DebrisLOD, Vector3> lodDirections = new Dictionary<Phase9DebrisLOD, Vector3>();
    private List<Phase9DebrisLOD> movers = new List<Phase9DebrisLOD>();

    public void Subscribe(Phase9DebrisLOD lod)
    {
        if (!subscribers.Contains(lod))
        {
            subscribers.Add(lod);
            // Gives each piece an initial random drift entry, which BatchUpdate replaces with an
            // aimed velocity when the piece starts moving. Duplicate subscriptions are ignored.
            lodDirections.Add(lod, UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range(3.0f, 0.5f));
        }
    }


    void Start()
    {
        StartCoroutine("UpdateState");
    }

    public void Clear()
    {
        foreach (KeyValuePair<Phase9DebrisLOD, Waypoint> p in waypoints)
        {
            // Only markers are removed; subscribers keep updating, so later batches can create
            // markers again while UpdateState runs.
            Destroy(p.Value.gameObject);
        }

        waypoints.Clear();
    }


    void Update()
    {
        foreach (Phase9DebrisLOD m in movers)
        {
            // Stored velocities are in units per second, scaled here by frame time.
            m.trans.position += lodDirections[m] * Time.deltaTime;
        }
    }

    System.Collections.IEnumerator UpdateState()
    {
        while (player == null) yield return null;

        // Stops updating for good once the player object is gone.
        while (player != null)
        {
            UpdateLODLevels();
            yield return null;
        }
    }

    public void UpdateLODLevels()
    {
        int count = subscribers.Count - 1;
        // With 25 subscribers and increment 10, the last index is 24 and the batches cover 0–10,
        // 10–20, then 20–24, after which startIndex wraps to 0. With no subscribers, count is -1,
        // the loop runs zero times and startIndex stays 0.
        int nextIndex = Mathf.Min(startIndex + increment, count);

        BatchUpdate(startIndex, nextIndex);

        startIndex = nextIndex == count ? 0 : nextIndex;
    }


    void BatchUpdate(int startIndex, int endIndex)
    {
        for (int i = startIndex; i <= endIndex; ++i)
        {
            Phase9DebrisLOD lod = subscribers[i];

            Vector3 offset = lod.trans.position - player.position;
            float sqrDistance = Vector3.SqrMagnitude(offset);

            Phase9DebrisLODManager.LODLevel targetLOD = Phase9DebrisLODManager.LODLevel.Off;
            // Presets are checked in list order, and the first whose range contains the distance
            // wins, so list order decides overlaps; if none matches, the level is Off.
            for (int j = 0; j < presets.Count; ++j)
            {
                Phase9DebrisLODManager.LODLevelPreset preset = presets[j];

                if (sqrDistance <= preset.SqrRange)
                {
                    targetLOD = preset.level;
                    break;
                }
            }

            lod.SetLODMode(targetLOD);

            if (lod.Moving)
            {
                // The velocity is chosen once, when a piece starts moving, aimed at where the
                // player is predicted to be, and is kept until the level stops setting Moving.
                if (!movers.Contains(lod))
                {
                    float speed = UnityEngine.Random.Range(1.0f, 2.5f);

                    Vector3 dir = GetVectorToPlayer(lod.trans.position, speed);

                    lodDirections[lod] = dir * speed;
                    movers.Add(lod);
                }
            }
            else
            {
                // A piece that leaves a moving level stops where it is; its last velocity stays in
                // lodDirections.
                movers.Remove(lod);
            }

            float markerSqrDistance = markerDistance * markerDistance;
            bool showMarker = false;

            if (sqrDistance < markerSqrDistance)
            {
                Vector3 dirToTarget =
                    offset.normalized;

                // The dot product of two unit vectors is the cosine of the angle between them, so
                // above 0.77 means roughly within 40 degrees of the player's forward. This is
                // checked only within markerDistance (default 60, compared squared as 3600).
                float angle = Vector3.Dot(dirToTarget, player.forward);
                if (angle > 0.77f)
                {
                    showMarker = true;
                }
            }

            if (showMarker && !waypoints.ContainsKey(lod))
            {
                Waypoint wp = (Instantiate(waypoinyPrefab, lod.trans.position, Quaternion.identity) as GameObject).GetComponentInChildren<Waypoint>();
                // Parented to the debris so the marker follows it while it drifts, until a later
                // batch finds the piece out of range or view and destroys the marker.
                wp.transform.parent = lod.trans;
                waypoints.Add(lod, wp);
            }
            else if (!showMarker && waypoints.ContainsKey(lod))
            {
                Destroy(waypoints[lod].gameObject);
                waypoints.Remove(lod);
            }
        }
    }

    private Vector3 GetVectorToPlayer(Vector3 launchPosition, float projectileSpeed)
    {
        // Treats the launch point as stationary and asks for the point where a projectile at
        // projectileSpeed meets the player moving at its rigidbody velocity. Only the direction to
        // that point is returned, and the caller multiplies it by the same speed.
        Vector3 predictedTargetLocation =
            Math.FirstOrderIntercept(
                launchPosition,
                Vector3.zero,
                projectileSpeed,
                player.position,
                playerBody.velocity
            );

        Vector3 velocityVector = predictedTargetLocation - launchPosition;

        return velocityVector.normalized;
    }
}
