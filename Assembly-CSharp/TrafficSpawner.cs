/*
 * Spawns pooled vehicle models on a set of editor-defined lanes, moves them from each lane's spawn
 * point toward its destroy point, and recycles them once they overshoot. Start validates the lane
 * and frequency settings, sorts the lanes by the x of their spawn points, and builds one
 * PrefabCache per child of the traffic prefab. On each physics step, update offers lanes a spawn
 * in a mixed order and allows at most one spawn. It then moves and recycles traffic on every lane
 * and recomputes each lane's spacing hole and its permission against other lanes. Every 0.3 s it
 * also advances a HoleState pattern.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TrafficSpawner : MonoBehaviour
{
    /// <summary>
    /// Spawner-wide timers: the time since any lane last spawned and the time since the pattern
    /// last changed. It also holds a pattern type and a lane index that generateNewHolePattern
    /// steps down or up and clamps to the lane count.
    /// </summary>
    class HoleState
    {
        public enum HoleType
        {
            Straight,
            Left,
            Right
        }

        public HoleType         type;
        public int              holeLanePosition = 2;
        public float            timeFromLastNewTypeGeneration;
        public float            timeFromLastSpawn;
    };
    public LaneEditorInfo[]                 m_lanePresets;
    public Parameters                       m_parameters;
    public SpawnFrequencyCollection         m_customSpawnFrequencies;


    
    public int                              m_numItemsToPreloadInCache      = 4;

    List<Vehicle>                 m_cachedVehicles                = new List<Vehicle>();
    List<Lane>                    m_lanesXSorted                  = new List<Lane>();
    HoleState                     m_holeState                         = new HoleState();
    

    /// <summary>
    /// Tuning shared by every lane. Init squares the two distances that are compared against
    /// sqrMagnitude, and the squared fields stay -1 until Start calls it.
    /// </summary>
    [System.Serializable]
    public class Parameters
    {
        /// <summary>
        /// Scales the random extra spacing added on top of m_minSpawnDistanceBetweenVehicles when a
        /// lane's hole is drawn.
        /// </summary>
        public float                                    m_spawnDistanceRandomizationFactor;
        public GameObject                               m_prefabWithChildModelsToSpawn;
        /// <summary>
        /// The distance moved per physics step, before Globals.variables.m_zVelocityMultiplier is
        /// applied. It is not scaled by time, and Start reports a negative value.
        /// </summary>
        public float                                    m_trafficSpeed                            = 0.5f;
        public float                                    m_howManyUnitOverTheLaneToDestroyVehicle  = 40;
        public float                                    m_minSpawnDistanceBetweenVehicles         = 20;
        /// <summary>
        /// A lane is blocked while any other lane's last vehicle is still within this distance of
        /// that other lane's spawn point.
        /// </summary>
        public float                                    m_minDistBetweenVehiclesOnNeighbourLanes  = 100;
        public Vector3                                  m_objectRotationEuler = new Vector3(0,0,0);
        [HideInInspector]
        public float                                    m_howManyUnitOverTheLaneToDestroyVehicleSquared  = -1;
        [HideInInspector]
        public float                                    m_minDistBetweenVehiclesOnNeighbourLanesSquared = -1;

        public void Init()
        {
            m_howManyUnitOverTheLaneToDestroyVehicleSquared  = m_howManyUnitOverTheLaneToDestroyVehicle * m_howManyUnitOverTheLaneToDestroyVehicle;
            m_minDistBetweenVehiclesOnNeighbourLanesSquared = m_minDistBetweenVehiclesOnNeighbourLanes * m_minDistBetweenVehiclesOnNeighbourLanes;
        }

    }

    [System.Serializable]
    public class LaneEditorInfo
    {
        public GameObject                               laneVehicleSpawnLocationDummy;
        public GameObject                               laneVehicleDestroyLocationDummy;
        /// <summary>
        /// Turns the model 180 degrees about world y when it is spawned on this lane.
        /// </summary>
        public bool                                     rotateTrafficMeshBy180;
        /// <summary>
        /// Filled by checkValidityOfEditorLaneInfo and used on every step as the direction of
        /// travel.
        /// </summary>
        [HideInInspector]
        public Vector3                                  normalizedDirFromSpawnToDestroy;
    }

    [System.Serializable]
    public class SpawnFrequency
    {
        /// <summary>
        /// Matched to a child of the traffic prefab by name. Children with no entry keep a weight
        /// of 1.
        /// </summary>
        public string                                   prefabChildName     = string.Empty;
        public float                                    spawnFrequency      = 1;
    }
    [System.Serializable]
    public class SpawnFrequencyCollection
    {
        public SpawnFrequency[]                         spawnFrequencies;
    }


    //
    // no need to edit anything below here
    //

    class Vehicle
    {
        /// <summary>
        /// One entry per child of the traffic prefab, holding its name, its pool and its relative
        /// spawn weight.
        /// </summary>
        public string                                   childPrefabName;
        public PrefabCache                              m_cache;
        public float                                    m_spawnProbability = 1.0f;
    };

    class Lane
    {
        public LaneEditorInfo                           laneInfo;
        public List<TrafficVehicleInstance>             traffic = new List<TrafficVehicleInstance>();
        /// <summary>
        /// Compared with the squared distance of the lane's last vehicle from the spawn point, and
        /// redrawn after each spawn.
        /// </summary>
        public float                                    currentHoleSizeSquared;
        public GameObject                               lastSpawnedVehicle;
        public bool                                     updateLaneHole = true;
        /// <summary>
        /// False until updateLaneHolesAndIfVehiclesCanSpawnOnLane first runs, and in each step that
        /// method runs after the spawn attempts.
        /// </summary>
        public bool                                     canSpawnOnThisLane;
        /// <summary>
        /// Lets an idle lane try to spawn after 1.5 s even while the shared 0.3 s timer has not
        /// expired.
        /// </summary>
        public float                                    timeSinceLastVehicleWasSpawnedOnThisLane;

        /// <summary>
        /// Only the most recent vehicle is checked, and a lane with no last vehicle counts as
        /// clear. With a 20 unit hole (400 squared), a vehicle 15 units out (225 squared) still
        /// blocks the lane.
        /// </summary>
        public bool AreAnyVehiclesInHole()
        {
            if( !lastSpawnedVehicle)
                return false;

            return (lastSpawnedVehicle.transform.position - laneInfo.laneVehicleSpawnLocationDummy.transform.position).sqrMagnitude < currentHoleSizeSquared;
        }
    };

    /// <summary>
    /// Keeps each live object together with the pool it came from, so it goes back to the same
    /// cache.
    /// </summary>
    class TrafficVehicleInstance
    {
        public GameObject           gameObject;
        public PrefabCache          ownerOfGameObject;
    }

    void Start()
    {
        // Init must run before the first FixedUpdate reads the squared thresholds.
        m_parameters.Init();

        if (m_parameters.m_prefabWithChildModelsToSpawn == null)
            NXMsg.Show("Error: TrafficSpawner.cs: " + gameObject.name + ": prefab to instantiate as trafic not set");

        if (transform.position.sqrMagnitude > 1f)
            NXMsg.Show("TrafficSpawner.cs: the game object with the traffic spawner script should be at pos(0,0,0) or spawn pos may be incorrect");
       
        if (m_parameters.m_trafficSpeed < 0)
            NXMsg.Show("TrafficSpawner.cs: checkValidityOfEditorLaneInfo: lane movement speed must be positive, change direction instead");

        // This runs before the lanes are built because it fills each preset's travel direction,
        // which every move step relies on.
        checkValidityOfEditorLaneInfo(ref m_lanePresets, m_customSpawnFrequencies, gameObject.name, m_parameters.m_prefabWithChildModelsToSpawn);

        for (int i = 0; i < m_lanePresets.Length; i++)
        {
            Lane lane           = new Lane();
            lane.laneInfo       = m_lanePresets[i];
            m_lanesXSorted.Add( lane );
        }
        // Orders lanes by the x of their spawn points. For x values of -3 and 5 the difference is
        // -8, so the -3 lane sorts first. Points within 0.00001 count as equal.
        m_lanesXSorted.Sort((Lane x, Lane y) => {
            float val = (x.laneInfo.laneVehicleSpawnLocationDummy.transform.position.x) - (y.laneInfo.laneVehicleSpawnLocationDummy.transform.position.x);
            // force to be in the -1, 1 range (comparison functions require that)
            const float eps = 0.00001f;
            if (Mathf.Abs(val) < eps)
                return 0;
            else if (val < 0)
                return -1;
            return 1;
        });
        preloadTrafficGameObjects(ref m_cachedVehicles, m_parameters.m_prefabWithChildModelsToSpawn, transform, m_customSpawnFrequencies, m_numItemsToPreloadInCache);
    }

    public void FixedUpdate()
    {
        update(transform, ref m_lanesXSorted, m_cachedVehicles, m_parameters, m_holeState);
    }
    private void OnDestroy()
    {
        // Every pool is torn down with the spawner, and then the list is emptied.
        foreach (Vehicle v in m_cachedVehicles)
            v.m_cache.DestroyCache();

        m_cachedVehicles.Clear();
    }

    // parent is a GameObject that has a TrafficSpawner script component attached it
    static void update(Transform parent, ref List<Lane> lanes, List<Vehicle> cachedVehicles, 
                        Parameters parameters, HoleState holeState)
    {
        // Lanes are visited in the order of an index array mixed by NXHelpers.MixArray, not in x
        // order.
        int[] laneIndices = new int[lanes.Count];
        for (int i = 0; i < lanes.Count; i++)
            laneIndices[i] = i;

        NXHelpers.MixArray(laneIndices);

        bool canSpawnVehicle = false;
        for (int i = 0; i < lanes.Count; i++)
        {
            Lane lane = lanes[laneIndices[i]];
            if (!canSpawnVehicle)
            {
                // A lane may try to spawn once the shared timer exceeds 0.3 s or once the lane
                // itself has been idle for 1.5 s. Both timers reset even when the attempt fails,
                // so a refused lane has to wait again.
                if (holeState.timeFromLastSpawn > 0.3f || lane.timeSinceLastVehicleWasSpawnedOnThisLane > 1.5f)
                {
                    // A success latches canSpawnVehicle, so the remaining lanes in this step only
                    // move their traffic.
                    canSpawnVehicle = trySpawningNewVehicleOnLane(cachedVehicles, ref lane, parameters.m_objectRotationEuler);
                    holeState.timeFromLastSpawn = 0;
                    lane.timeSinceLastVehicleWasSpawnedOnThisLane = 0;
                }
            }
   
            // Traffic moves on every lane, whether or not that lane was offered a spawn.
            moveAndDestroyTraffic(lane, parameters);            

            lane.timeSinceLastVehicleWasSpawnedOnThisLane += Globals.GameScene.m_deltaTimePhysics;
        }
        // This runs after the spawn attempts, so a lane that just spawned gets a new hole size and
        // every lane's permission is recomputed for the next step.
        updateLaneHolesAndIfVehiclesCanSpawnOnLane(lanes, holeState, parameters);

        if (holeState.timeFromLastNewTypeGeneration > 0.3f)
        {
            holeState.timeFromLastNewTypeGeneration = 0;
            generateNewHolePattern(ref holeState, lanes.Count);
        }

        holeState.timeFromLastNewTypeGeneration += Globals.GameScene.m_deltaTimePhysics;
        holeState.timeFromLastSpawn += Globals.GameScene.m_deltaTimePhysics;
    }
    private static void updateLaneHolesAndIfVehiclesCanSpawnOnLane(List<Lane> lanes, HoleState holeState, Parameters parameters)
    {
        for (int i = 0; i < lanes.Count; i++)
        {
            Lane lane                   = lanes[i];
            // Every lane is reset to allowed, and the neighbour pass below then decides.
            lane.canSpawnOnThisLane = true; // reset
            // Only lanes that spawned since the last pass draw a new hole; the others keep theirs.
            if( !lane.updateLaneHole )
                continue;

            // set hole randomization while spawning new vehicle in "trySpawningNewVehicleOnLane()"
            float randomizedHoleSize    = parameters.m_minSpawnDistanceBetweenVehicles + 
                                          (Random.value * parameters.m_minSpawnDistanceBetweenVehicles * parameters.m_spawnDistanceRandomizationFactor);
            // With a minimum of 20 and a factor of 0.5, a Random.value between 0 and 1 gives a
            // hole of 20 to 30, stored squared as 400 to 900.
            lane.currentHoleSizeSquared = randomizedHoleSize * randomizedHoleSize;
            lane.updateLaneHole         = false;
        }

        int[] laneIndices    = new int[lanes.Count];
        for (int i = 0; i < lanes.Count; i++)
            laneIndices[i] = i;
        
        NXHelpers.MixArray(laneIndices);
    
        float invalidDistSqrd = parameters.m_minDistBetweenVehiclesOnNeighbourLanesSquared;
        for (int i = 0; i < lanes.Count; i++)
        {
            bool canSpawnOnCurrentLane      = true;
            Lane currentlane                = lanes[laneIndices[i]];

            // Every other lane counts, adjacent or not. With a distance of 100 (10000 squared),
            // one lane's vehicle 80 units from its spawn point (6400 squared) blocks all the other
            // lanes.
            for (int j = 0; j < lanes.Count; j++)
            {
                if (j == i)
                    continue; // ignore the same lane comparison

                Lane otherLane              = lanes[laneIndices[j]]; 
                // A lane with no last vehicle cannot block.
                if (otherLane == null || !otherLane.lastSpawnedVehicle )
                    continue;
                
                Vector3 spawnPtLaneOther    = otherLane.laneInfo.laneVehicleSpawnLocationDummy.transform.position;
                float dist                  = (spawnPtLaneOther - otherLane.lastSpawnedVehicle.transform.position).sqrMagnitude;
                if( dist < invalidDistSqrd )
                    canSpawnOnCurrentLane = false;
                  
            }
            currentlane.canSpawnOnThisLane = canSpawnOnCurrentLane;
        }

    }
    private static void generateNewHolePattern(ref HoleState inOutHoleState, int numLanes)
    {
        // Three equal weights, so the draw favours no type before the repeat rule below is
        // applied.
        float[] probabilitiesOfGenerating = new float[] { 0.3f, 0.3f, 0.3f };  // per loop
        probabilitiesOfGenerating = NXMath.ComputeNormalizedProbabilities(probabilitiesOfGenerating);
        int typeToGenerate = NXMath.ChooseItemBasedOnProbability(probabilitiesOfGenerating);

        // select new hole position if needed
        if (inOutHoleState.type == HoleState.HoleType.Straight)
        {
        }
        else if (inOutHoleState.type == HoleState.HoleType.Left)
        {
            // The current type moves the lane index first: Left steps it down, Right steps it up
            // and Straight leaves it.
            inOutHoleState.holeLanePosition--;
        }
        else if (inOutHoleState.type == HoleState.HoleType.Right)
        {
            inOutHoleState.holeLanePosition++;
        }
        else
        {
            // should not happen
            NXMsg.Show("TrafficSpawner.cs: generateNewHolePattern: unknown hole pattern, implement it");
        }

        int oldTypeGenerated = (int)inOutHoleState.type;
        // A draw that repeats the current type is bumped to the next type, so the type always
        // changes. An old Left (1) drawn again becomes Right (2), and an old Right (2) becomes
        // Straight (0).
        if (typeToGenerate == oldTypeGenerated)
            typeToGenerate = (typeToGenerate + 1) % probabilitiesOfGenerating.Length;

        if (typeToGenerate == 0)
        {
            inOutHoleState.type = HoleState.HoleType.Straight;
        }
        else if (typeToGenerate == 1)
        {
            inOutHoleState.type = HoleState.HoleType.Left;
            // Left keeps the index in 1 to numLanes-1 so its next decrement stays at 0 or above.
            // With 4 lanes, an index of 5 becomes 3.
            inOutHoleState.holeLanePosition = Mathf.Min(Mathf.Max(inOutHoleState.holeLanePosition, 1), numLanes - 1);
        }
        else if (typeToGenerate == 2)
        {
            inOutHoleState.type = HoleState.HoleType.Right;
            // Right keeps the index in 0 to numLanes-2 so its next increment stays below numLanes.
            // With 4 lanes, an index of 5 becomes 2.
            inOutHoleState.holeLanePosition = Mathf.Min(Mathf.Max(inOutHoleState.holeLanePosition, 0), numLanes - 2);
        }
        else
        {
            // should not happen
            NXMsg.Show("TrafficSpawner.cs: generateNewHolePattern: unknown hole pattern, implement it");
        }
    }
    private static void preloadTrafficGameObjects(ref List<Vehicle> outVehicles, GameObject prefabWithChildrenToSpawn, Transform parentGameObject, 
                                                  SpawnFrequencyCollection spawnFrequencies, int numObjectToCreateUpFrontInCache)
    {
        // One Vehicle and one pool per direct child of the prefab. Each pool is parented to the
        // spawner and preloaded with the requested count.
        for (int i = 0; i < prefabWithChildrenToSpawn.transform.childCount; i++)
        {
            Vehicle vehicle             = new Vehicle();
            vehicle.childPrefabName     = prefabWithChildrenToSpawn.transform.GetChild(i).gameObject.name;
            vehicle.m_cache             = new PrefabCache(prefabWithChildrenToSpawn.transform.GetChild(i).gameObject, parentGameObject, numObjectToCreateUpFrontInCache);
            // The first frequency entry whose name matches wins; a child with no entry keeps the
            // default weight of 1.
            for (int j = 0; j < spawnFrequencies.spawnFrequencies.Length; j++)
            {
                if (vehicle.childPrefabName == spawnFrequencies.spawnFrequencies[j].prefabChildName)
                {
                    vehicle.m_spawnProbability = spawnFrequencies.spawnFrequencies[j].spawnFrequency;
                    break;
                }
            }

            outVehicles.Add( vehicle );
        }

        // A prefab with no children leaves no kinds to spawn, and this is only reported.
        if (outVehicles.Count < 1)
            NXMsg.Show("Error: TrafficSpawner: you didn't specify any vehicles to instantiate or the object doesn't have any children (children get spawned randomly): " + parentGameObject.name);

    }
    private static void checkValidityOfEditorLaneInfo(ref LaneEditorInfo[] lanes, SpawnFrequencyCollection spawnFrequencies, string thisGameObjectName, GameObject prefabWithChildrenToSpawn)
    {
        // A null lane array skips both the lane checks and the frequency checks.
        if (lanes == null)
            return;
        for (int i = 0; i < lanes.Length; i++)
        {
            // Each check only shows a message and then carries on.
            if (lanes[i].laneVehicleSpawnLocationDummy == null)
                NXMsg.Show("TrafficSpawner.cs: checkValidityOfEditorLaneInfo: lane doesn't have 'spawn' game object set, index: " + i);
            if (lanes[i].laneVehicleDestroyLocationDummy == null)
                NXMsg.Show("TrafficSpawner.cs: checkValidityOfEditorLaneInfo: lane doesn't have 'destroy' game object set, index: " + i);
            if (lanes[i].laneVehicleDestroyLocationDummy == lanes[i].laneVehicleSpawnLocationDummy)
                NXMsg.Show("TrafficSpawner.cs: checkValidityOfEditorLaneInfo: 'spawn' and 'destroy' object must not be the same, index: " + i);
            // Spawn and destroy points closer than about 0.32 units (0.1 squared) are reported.
            if ((lanes[i].laneVehicleDestroyLocationDummy.transform.position - lanes[i].laneVehicleSpawnLocationDummy.transform.position).sqrMagnitude < 0.1f)
                NXMsg.Show("TrafficSpawner.cs: checkValidityOfEditorLaneInfo: 'spawn' and 'destroy' object must not be at the same position, index: " + i);

            // The unit direction from spawn to destroy, computed once and reused by every move
            // step.
            lanes[i].normalizedDirFromSpawnToDestroy = (lanes[i].laneVehicleDestroyLocationDummy.transform.position - lanes[i].laneVehicleSpawnLocationDummy.transform.position).normalized;
        }

        for(int i=0; i<spawnFrequencies.spawnFrequencies.Length; i++)
        {
            SpawnFrequency item = spawnFrequencies.spawnFrequencies[i];
            if( item.prefabChildName.Length < 1 )
                NXMsg.Show("Error: TrafficSpawner: Spawn frequency has no name object name set, game object: " + thisGameObjectName);
            if (item.spawnFrequency < 0)
                NXMsg.Show("Error: TrafficSpawner: Spawn frequency cannot be less than 0, game object: " + thisGameObjectName + ", prefab child name: " + item.prefabChildName);
            // Each named frequency entry must match a child of the prefab.
            if (prefabWithChildrenToSpawn.transform.FindChild(item.prefabChildName) == null)
                NXMsg.Show("Error: TrafficSpawner: game object '" + thisGameObjectName + "' the prefab '" + prefabWithChildrenToSpawn.name + "' does not have the child '" + item.prefabChildName);
        }
    }
    static bool trySpawningNewVehicleOnLane( List<Vehicle> cachedVehicles, ref Lane lane, Vector3 objectRotationEuler)
    {
        // Both gates must pass: the last vehicle has cleared this lane's hole, and no other lane's
        // recent vehicle blocks it.
        if (!lane.AreAnyVehiclesInHole() && lane.canSpawnOnThisLane)
        {
            spawnVehicleIntoLane(lane, ref cachedVehicles, lane.laneInfo.laneVehicleSpawnLocationDummy.transform.position, objectRotationEuler);
            return true;
        }

        return false;
    }
    static float getSquareDistanceOfClosestVehicleToTheGivenPoint( Lane lane, Vector3 point )
    {
        // An empty lane returns -1. Otherwise the result is the smallest squared distance from any
        // of its vehicles to the point.
        if (lane.traffic.Count < 1)
            return -1;
        float dist = 1e10f;
        for (int i = 0; i < lane.traffic.Count; i++)
        {
            float d = (lane.traffic[i].gameObject.transform.position - point).sqrMagnitude;
            if (d < dist)
                dist = d;
        }
        return dist;
    }
    static void spawnVehicleIntoLane(Lane lane, ref List<Vehicle> cachedVehicles, Vector3 spawnPos, Vector3 objectRotationEuler)
    {
        // select a random child to spawn from cache objects
        // possibilities
        float[] probabilities = new float[cachedVehicles.Count];        
        // The kind to spawn is drawn using each Vehicle's m_spawnProbability as its weight.
        for(int i=0; i<cachedVehicles.Count;i++)
            probabilities[i] = cachedVehicles[i].m_spawnProbability;

        float[] normalizedProbabilities         = NXMath.ComputeNormalizedProbabilities(probabilities);
        int randomlyChosenVehicleIndex          = NXMath.ChooseItemBasedOnProbability(normalizedProbabilities);
        Vehicle randomlyChosenVehicle           = cachedVehicles[randomlyChosenVehicleIndex];
        GameObject newTrafficObj                = randomlyChosenVehicle.m_cache.InstantiateObject();
        newTrafficObj.gameObject.SetActive(true);

        // The object is parented to the lane's spawn dummy first and then given the world spawn
        // position, so the parenting does not shift it.
        newTrafficObj.transform.parent          = lane.laneInfo.laneVehicleSpawnLocationDummy.transform;
        newTrafficObj.transform.position        = spawnPos;
        // The 180-degree turn about world y is applied after the configured Euler rotation.
        if (lane.laneInfo.rotateTrafficMeshBy180)
            newTrafficObj.transform.rotation    = Quaternion.AngleAxis(180, new Vector3(0,1,0)) * 
                                                  Quaternion.Euler(objectRotationEuler);
        else
            newTrafficObj.transform.rotation    = Quaternion.Euler(objectRotationEuler);

        TrafficVehicleInstance trafficVehicleInstance = new TrafficVehicleInstance();
        trafficVehicleInstance.gameObject = newTrafficObj;
        trafficVehicleInstance.ownerOfGameObject = randomlyChosenVehicle.m_cache;
        lane.traffic.Add(trafficVehicleInstance);

        // The new vehicle becomes the one that the hole and neighbour checks measure, and a new
        // hole size is drawn on the next pass.
        lane.lastSpawnedVehicle             = newTrafficObj;
        lane.updateLaneHole                 = true;
    }
    static void moveAndDestroyTraffic(Lane lane, Parameters parameters)
    {
        // move all vehicles & destroy all vehicles that are too far away
       
        int trafficItemIndexToDestroy                       = -1;
        // A vehicle is recycled once it is further from the spawn point than the lane's length plus
        // the overshoot: for a lane of 100 and an overshoot of 40, 140 units.
        float laneLength                                    = (lane.laneInfo.laneVehicleSpawnLocationDummy.transform.position - lane.laneInfo.laneVehicleDestroyLocationDummy.transform.position).magnitude;
        for (int j = 0; j < lane.traffic.Count; ++j)
        {
            // Movement is per physics step and is not scaled by delta time. A speed of 0.5 with a
            // multiplier of 2 moves a vehicle 1 unit each step.
            lane.traffic[j].gameObject.transform.position += lane.laneInfo.normalizedDirFromSpawnToDestroy * parameters.m_trafficSpeed * Globals.variables.m_zVelocityMultiplier;
            float distFromSpawnPosition                     = (lane.laneInfo.laneVehicleSpawnLocationDummy.transform.position - lane.traffic[j].gameObject.transform.position).sqrMagnitude;
            // Squared lengths are compared. Only the last vehicle in the list that is past the
            // limit is marked, so at most one vehicle is recycled per step.
            if ((laneLength + parameters.m_howManyUnitOverTheLaneToDestroyVehicle) * (laneLength + parameters.m_howManyUnitOverTheLaneToDestroyVehicle) < distFromSpawnPosition)
                trafficItemIndexToDestroy = j;  // do not remove it, just mark it for removal (causes drop of a frame otherwise)
        }

        if (trafficItemIndexToDestroy != -1)
        {
            lane.traffic[trafficItemIndexToDestroy].ownerOfGameObject.DestroyObject(lane.traffic[trafficItemIndexToDestroy].gameObject);
            lane.traffic.RemoveAt(trafficItemIndexToDestroy);

            // An empty lane forgets its last vehicle, which frees its hole and stops it blocking
            // other lanes. Its idle timer also restarts.
            if ( lane.traffic.Count < 1 )
            {
                lane.lastSpawnedVehicle = null;
                lane.timeSinceLastVehicleWasSpawnedOnThisLane = 0;
            }

        }
    }

    private static bool shouldSpawn()
    {
        // Random.value lies between 0 and 1, so this returns true about 40% of the time.
        return Random.value > 0.6f;
    }
}
