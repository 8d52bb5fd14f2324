/*
 * Places an orbiting camera around the tracked players and reworks its position every frame. Track
 * and Untrack sort targets into players, lock-on targets and checkpoints by their Material.
 * Unfreeze turns player motion into three spring-smoothed values, and Freeze maps them through the
 * curves and the merged modifier limits into distance, pitch and vertical shift. Freeze then
 * places the camera at the center plus a heading/pitch offset, lifted off the ground and toward
 * line of sight, and advances the pooled transform blends. Subscribe must run before any player is
 * tracked, and Freeze does nothing until Initialize has succeeded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Pelnevia.Downhill.Cameras;
using Pelnevia.Downhill.Cameras.Modifier;

[ExecuteInEditMode]
public class OrbitCameraController : MonoBehaviour, ICameraController {
	/// <summary>
	/// Heading around the vertical axis in degrees; Calc uses sin for x and cos for z, so 0 puts
	/// the camera on the +z side of the center.
	/// </summary>
	[SerializeField][Range(0.0f, 360.0f)]
	private float m_heading = 20.0f;
	
	[Space]
	[SerializeField]
	private float m_minGroundDistance = 1.0f;
	
	[SerializeField]
	private float m_regainLineOfSightSpeed = 1.0f;
	
	[SerializeField]
	private DynamicCameraParameters m_dynamicCameraParameters;
	
	/// <summary>
	/// The ground ray starts 15 units above the probed point and reaches 30 units, so it can find
	/// ground up to 15 units above or below that point.
	/// </summary>
	private const float MAX_GROUND_RAY_DISTANCE = 30.0f;
	private readonly Vector3 GROUND_RAY_START_OFFSET = new Vector3(0.0f, 15.0f, 0.0f);
	
	private float m_distance = 20.0f;
	private float m_pitch = 60.0f;
	private List<IVehicleBodyState> m_players = new List<IVehicleBodyState>();
	private List<IVehicleBodyState> m_lockOnTargets = new List<IVehicleBodyState>();
	private List<IVehicleBodyState> m_checkpoints = new List<IVehicleBodyState>();
	
	private List<TransformBlend> m_unusedSmartCameras; //an object pool
	private List<TransformBlend> m_currentSmartCameras;
	private List<SplineTracker> m_blindSpots;
	
	/// <summary>
	/// Distance, pitch and vertical-shift limits for the current frame, rebuilt by UpdateModifier
	/// before UpdateSmartCamera reads them.
	/// </summary>
	private CameraModifierParameters m_finalModifier;
	
	[SerializeField]
	private AnimationCurve m_distanceCurve;
	[SerializeField]
	private AnimationCurve m_pitchCurve;
	[SerializeField]
	private AnimationCurve m_verticalShiftCurve;
	[SerializeField]
	private LayerMask m_collisionLayerMask;
	
	/// <summary>
	/// Spring-smoothed inputs, in the 0..1 scale UpdateCamera produces, that the three curves map
	/// into the modifier limits.
	/// </summary>
	private DampedValue<float> m_activenessArray;
	private DampedValue<float> m_distanceArray;
	private DampedValue<float> m_verticalShiftArray;
	
	private bool m_isInitialized;
	private float m_fovFactor;
	private Vector3 m_offset;
	
	private float m_groundDistance;
	private float m_visibilityOffset;
	
	private Transform m_transform;
	private Camera m_camera;
	
	private Vector3 m_centerPosition;
	/// <summary>
	/// Center of the bounds built from the players' AngularVelocity values; only used for the
	/// distance reported to m_onUpdatePosition.
	/// </summary>
	private Vector3 m_centerOfTargets;	//Center position of targets
	
	private CameraFollowTrigger m_smartCameraOrganizer;
	private Action<float> m_onUpdatePosition;

	/// <summary>
	/// Reads and writes the heading angle, not a zoom distance.
	/// </summary>
	public float Zoom { 
		get { return m_heading; }
		set { m_heading = value; }
	}

	public float Distance {
		get { return m_distance; }
	}

	/// <summary>
	/// Routes the target by its Material into one of three lists and ignores duplicates; other
	/// Material values are dropped, but Initialize still runs so the first tracked player can
	/// finish setup.
	/// </summary>
	public void Track (IVehicleBodyState targetData) {
		switch (targetData.Material) {
			case CameraMotion.PLAYER:
				if (!m_players.Contains(targetData)) {
					m_players.Add(targetData);
				}
				break;
			case CameraMotion.ENEMY:
				if (!m_lockOnTargets.Contains(targetData)) {
					m_lockOnTargets.Add(targetData);
				}
				break;
			case CameraMotion.CHECKPOINT:
				if (!m_checkpoints.Contains(targetData)) {
					m_checkpoints.Add(targetData);
				}
				break;
		}
		Initialize();
	}

	/// <summary>
	/// Removal does not call Initialize, so the camera stays initialized even after the last player
	/// is untracked.
	/// </summary>
	public void Untrack (IVehicleBodyState targetData) {
		switch (targetData.Material) {
			case CameraMotion.PLAYER:
				if (m_players.Contains(targetData)) {
					m_players.Remove(targetData);
				}
				break;
			case CameraMotion.ENEMY:
				if (m_lockOnTargets.Contains(targetData)) {
					m_lockOnTargets.Remove(targetData);
				}
				break;
			case CameraMotion.CHECKPOINT:
				if (m_checkpoints.Contains(targetData)) {
					m_checkpoints.Remove(targetData);
				}
				break;
		}
	}

	/// <summary>
	/// m_blindSpots is created in Initialize, so this needs a successful Initialize first, and a
	/// later re-initialization discards the registered trackers.
	/// </summary>
	public void AddListener (SplineTracker splineTracker) {
		if (!m_blindSpots.Contains(splineTracker)) {
			m_blindSpots.Add(splineTracker);
		}
	}

	public void RemoveListener (SplineTracker splineTracker) {
		if (m_blindSpots.Contains(splineTracker)) {
			m_blindSpots.Remove(splineTracker);
		}
	}

	//called when attached or enable in editor
	void OnEnable() {
		EventBus.AddListener( ArrowEventKind.PAUSE_GAME, OnPauseGame );
		EventBus.AddListener( GameEvent.RESUME_GAME, OnPauseGame );
		EventBus.AddListener( ActorEventId.RETRY_GAME, OnPauseGame );
		EventBus.AddListener( ActorEventId.NEXT_GAME, OnPauseGame );
	}
	
	//called when detached or disable in editor
	void OnDisable() {
		EventBus.RemoveListener( ArrowEventKind.PAUSE_GAME, OnPauseGame );
		EventBus.RemoveListener( GameEvent.RESUME_GAME, OnPauseGame );
		EventBus.RemoveListener( ActorEventId.RETRY_GAME, OnPauseGame );
		EventBus.RemoveListener( ActorEventId.NEXT_GAME, OnPauseGame );
	}
	
	//called when destroyed in editor
	void OnDestroy () {
		EventBus.RemoveListener( ActorEventId.RETRY_GAME, OnPauseGame );
		EventBus.RemoveListener( ActorEventId.NEXT_GAME, OnPauseGame );
	}
	
	/// <summary>
	/// Clears the follow trigger's targets and zeroes both lifts, so the next Freeze starts from
	/// the unlifted orbit position.
	/// </summary>
	void OnPauseGame() {
		if( m_smartCameraOrganizer != null ) {
			m_smartCameraOrganizer.ClearTargets();
		}
		
		// Drops the targets that were destroyed; the same handler runs for pause, resume, retry and
		// next.
		m_players.RemoveAll( i => i.IsDestroyed );
		m_lockOnTargets.RemoveAll( i => i.IsDestroyed );
		m_checkpoints.RemoveAll( i => i.IsDestroyed );
		
		m_visibilityOffset = 0.0f;
		m_groundDistance = 0.0f;
	}

	/// <summary>
	/// Creates the springs that Initialize resets, which is why a player tracked before this call
	/// would fail inside Initialize.
	/// </summary>
	public void Subscribe(Action<float> onUpdatePosition) {
		m_onUpdatePosition = onUpdatePosition;
		m_distanceArray = new FloatSpring();
		m_activenessArray = new FloatSpring();
		m_verticalShiftArray = new FloatSpring();
		m_distanceArray.Initialize(60, 0.0f);
		m_activenessArray.Initialize(60, 0.0f);
		m_verticalShiftArray.Initialize(60, 0.0f);
		Initialize();
	}

	/// <summary>
	/// A call with no players clears the flag, and once set the flag makes later calls return
	/// early, so the body runs once per stretch of tracked players.
	/// </summary>
	private void Initialize() {
		if( m_players == null || m_players.Count < 1 ) {
			m_isInitialized = false;
			return;
		}
		if( m_isInitialized ) {
			return;
		}
		
		m_distanceArray.Reset(0.0f);
		m_activenessArray.Reset(0.0f);
		m_verticalShiftArray.Reset(0.0f);
		
		m_dynamicCameraParameters.ApplyDefault();
		// Active blends are cleared before the lists are replaced; the replaced pool and the
		// cleared blends are not carried over.
		if( m_currentSmartCameras != null ) {
			for(int i=0; i<m_currentSmartCameras.Count; i++) {
				m_currentSmartCameras[i].Clear();
			}
		}
		
		m_unusedSmartCameras = new List<TransformBlend>();
		m_currentSmartCameras = new List<TransformBlend>();
		m_blindSpots = new List<SplineTracker>();
		
		m_camera = GetComponent<Camera>();
		m_transform = transform;
		
		// Created once: initialized again for the next run, the camera keeps its follow trigger.
		if( m_smartCameraOrganizer == null ) {
			m_smartCameraOrganizer = CameraFollowTrigger.Create( m_transform );
		}
		m_isInitialized = true;
	}

	public void Unfreeze() {
		UpdateCamera();
	}
	
	/// <summary>
	/// Order matters: the center must exist before modifiers are evaluated at it, and the merged
	/// limits must exist before UpdateSmartCamera turns them into distance, pitch and shift.
	/// </summary>
	public void Freeze() {
		if( !m_isInitialized ) {
			return;
		}
		
		m_dynamicCameraParameters.Update( GameTime.GetDeltaTime() );
		
		m_centerPosition = UpdateCenterPosition();
		UpdateModifier();
		UpdateSmartCamera();
		
		m_offset = Calc();
		UpdateGroundDistance();

		m_transform.position = m_centerPosition + m_offset + new Vector3(0.0f, m_groundDistance + m_visibilityOffset, 0.0f);
		m_transform.LookAt( m_centerPosition );

		m_smartCameraOrganizer.SetTargetPosition( m_centerPosition );

		// tan(fov/2) * distance is half the view height at that distance, so the shift is that
		// half-height scaled by shiftMax, applied upward in camera space.
		float shift = m_distance * m_fovFactor;
		m_transform.Translate( 0.0f, shift, 0.0f, Space.Self );
		
		Vector3 force = Vector3.zero;
		// Each blind-spot tracker returns a push vector for the current position; their sum is
		// applied at 90 percent.
		for( int i=0; i<m_blindSpots.Count; ++i ) {
			force += m_blindSpots[i].ProjectOntoSpline( m_transform.position );
		}
		m_transform.position += force * 0.9f;
		
		//release unused smart cameras
		for( int i=m_currentSmartCameras.Count-1; i>-1; --i ) {
			if( m_currentSmartCameras[i].Advance( m_transform, GameTime.GetDeltaTime() ) == false ) {
				m_unusedSmartCameras.Add( m_currentSmartCameras[i] );
				m_currentSmartCameras.RemoveAt( i );
			}
		}

		if( m_onUpdatePosition != null ) { m_onUpdatePosition( Vector3.Distance(m_transform.position, m_centerOfTargets) ); }
	}

	/// <summary>
	/// Example with two players whose activeness is 1.0 and 0.5 and whose masses are 10 and 30:
	/// average activeness 0.75, averagePower = clamp01(40 * 0.5 * 0.04) = 0.8, activeness = 0.25 *
	/// 0.95 = 0.2375, distance = 0.25 + 0.8 - 0.75 = 0.3, verticalShift = 0.75.
	/// </summary>
	private void UpdateCamera() {
		int count = m_players.Count;
		if( count < 1 ) {
			return;
		}
		
		float totalActiveness = 0.0f;
		float totalPower = 0.0f;
		
		for( int i=0; i < count; ++i ) {
			totalActiveness += CalcActiveness( m_players[i].Normal );
			totalPower += m_players[i].Mass;
		}
		
		float countFactor = 1.0f / count;
		float averageActiveness = totalActiveness * countFactor;
		float averagePower = Mathf.Clamp01( totalPower * countFactor * 0.04f );
		
		float activeness = (1.0f - averageActiveness) * (0.75f + 0.25f * averagePower);
		float distance = 0.25f + averagePower - averageActiveness;
		float verticalShift = averageActiveness;

		// While the game time blend rate r is below 0.99 in play mode, each spring target is r *
		// new + (1 - r) * current, so a rate of 0.2 moves only a fifth of the way toward the new
		// value.
		if( GameTime.GetBlendRate() < 0.99f && Application.isPlaying ) {
			float s = 1.0f - GameTime.GetBlendRate();
			m_activenessArray.SetAndForward( (activeness) * (GameTime.GetBlendRate()) + m_activenessArray.Get() * (s) );
			m_distanceArray.SetAndForward( (distance) * (GameTime.GetBlendRate()) + m_distanceArray.Get() * (s) );
			m_verticalShiftArray.SetAndForward( (verticalShift) * (GameTime.GetBlendRate()) + m_verticalShiftArray.Get() * (s) );
		} else {
			m_activenessArray.SetAndForward( activeness );
			m_distanceArray.SetAndForward( distance  );
			m_verticalShiftArray.SetAndForward( verticalShift  );
		}
	}

	private void  UpdateSmartCamera() {
		//Calicuate position and dinstance
		float pitch = m_pitchCurve.Evaluate( m_activenessArray.Get() );
		float distance = m_distanceCurve.Evaluate( m_distanceArray.Get() );
		float verticalShift = m_verticalShiftCurve.Evaluate( m_verticalShiftArray.Get() );
		
		// Each curve output is mapped linearly between the modifier's min and max; a distance
		// curve value of 0.5 with limits 10 and 30 gives 20.
		m_distance = distance * (m_finalModifier.distanceMax - m_finalModifier.distanceMin) + m_finalModifier.distanceMin;
		m_pitch = pitch * (m_finalModifier.pitchMax - m_finalModifier.pitchMin) + m_finalModifier.pitchMin;
		float shiftMax = verticalShift * (m_finalModifier.verticalShiftMax - m_finalModifier.verticalShiftMin) + m_finalModifier.verticalShiftMin;
		m_fovFactor = Mathf.Tan( m_camera.fieldOfView * Mathf.Deg2Rad * 0.5f ) * shiftMax;
	}
	
	/**
	 * Function to calculate offsets of simple camera
	 * 
	 * @return the offsets the camera shows
	 */
	private Vector3 Calc() {
		float heading = m_heading * Mathf.Deg2Rad;
		float pitch = m_pitch * Mathf.Deg2Rad;
		float cosPitch = Mathf.Cos( pitch );
		return new Vector3( Mathf.Sin( heading ) * cosPitch * m_distance, Mathf.Sin( pitch ) * m_distance, Mathf.Cos( heading ) * cosPitch * m_distance );
	}
	
	private void DecideTargetPosition(out Vector3 positionMin, out Vector3 positionMax) {
		var boundsMin = new Bounds();
		var boundsMax = new Bounds();
		
		//Calculate center position and distance
		int count = m_players.Count;
		// Starts far below zero so that, with every player well inside the view, the distance
		// target is smaller and Mathf.Max keeps the current distance.
		float proximity = -10.0f;
		for( int i=0; i<count; ++i ) {
			// Interpolates from Position toward the Velocity value treated as a point, with t =
			// distance * 0.05, so at distance 20 it lands on Velocity and beyond that it
			// extrapolates; the distance read here is the one left by the previous frame.
			Vector3 posWithOffset = Vector3.LerpUnclamped( m_players[i].Position, m_players[i].Velocity, m_distance * 0.05f );
			
			if( i == 0 ) {
				boundsMin = new Bounds( posWithOffset, CameraConstants.MINIMUM_BOUNDS_SIZE );
				boundsMax = new Bounds( m_players[i].AngularVelocity, CameraConstants.MINIMUM_BOUNDS_SIZE );
			} else {
				boundsMin.Encapsulate( posWithOffset );
				boundsMax.Encapsulate( m_players[i].AngularVelocity );
			}
			
			Vector3 viewportPosition = m_camera.WorldToViewportPoint( posWithOffset );
			// Measures how far a player sits past 0.3 from the viewport center on either axis; a
			// viewport x of 0.9 gives 0.1.
			proximity = Mathf.Max( proximity, Mathf.Abs(viewportPosition.x - 0.5f) - 0.3f );
			proximity = Mathf.Max( proximity, Mathf.Abs(viewportPosition.y - 0.5f) - 0.3f );
		}
		
		//approaching
		var newDistance = m_distance + proximity * 10;
		// Only lets the distance grow: a proximity of 0.1 targets 1 unit farther, approached at 20
		// * deltaTime per frame.
		m_distance = Mathf.Lerp( m_distance, Mathf.Max(newDistance, m_distance), GameTime.GetDeltaTime() * 20 );
		
		positionMin = boundsMin.center;
		positionMax = boundsMax.center;
	}
	
	private Vector3 UpdateCenterPosition() {
		Vector3 targetPositionMin;
		DecideTargetPosition( out targetPositionMin, out m_centerOfTargets );
		
		Vector3 targetPosition = targetPositionMin;
		// Within a target's Friction radius the center is pulled toward that target's Velocity
		// point, snapping and stopping the loop inside its Drag radius; later targets blend from
		// the already pulled position.
		for( int i=0; i<m_lockOnTargets.Count; ++i ) {
			float distance = (m_lockOnTargets[i].Position - targetPositionMin).magnitude;
			if( distance < m_lockOnTargets[i].Friction ) {
				if( distance < m_lockOnTargets[i].Drag ) {
					targetPosition = m_lockOnTargets[i].Velocity;
					break;
				} else {
					// With Drag 5, Friction 15 and a distance of 10, f is 0.5, and SmoothStep
					// keeps it at 0.5, so the center lies halfway between the target point and the
					// current position.
					float f = (distance - m_lockOnTargets[i].Drag) / (m_lockOnTargets[i].Friction - m_lockOnTargets[i].Drag);
					f = Mathf.SmoothStep( 0, 1, f );
					targetPosition = Vector3.Lerp( m_lockOnTargets[i].Velocity, targetPosition, f );
				}
			}
		}
		
		return targetPosition;
	}

	/**
 * Function to calculate the activeness of simple camera.
 * 
 * @param directionOfMotion
 *           the direction of motion
 * @return the activeness (0.0 <= activeness <= 1.0) the camera shows
 */
	private float CalcActiveness(Vector3 directionOfMotion) {
		Vector3 direction = m_transform.InverseTransformDirection (directionOfMotion);
		// Atan2 gives an angle of at most π in magnitude, and the factor scales it to roughly
		// 0..1: motion straight along the camera's forward axis gives 1, sideways 0.5 and toward
		// the camera 0.
		float activeness = 1.0f - Mathf.Abs (Mathf.Atan2 (direction.x, direction.z)) * 0.31831f;
		return activeness;
	}
	
	public void ApplyModifier( CameraModifierParameters modifierParameters, float blendTime ) {
		m_dynamicCameraParameters.BlendTo( modifierParameters, blendTime );
	}
	
	public void ApplyTransformModifier( Transform parent, float distance, float blendTime ) {
		int instanceId = parent.GetInstanceID();
		
		// An active blend is reused when its hash code equals the parent's instance id; otherwise
		// one is taken from the pool or created.
		TransformBlend usedSmartCamera = m_currentSmartCameras.Find( i => (i.GetHashCode() == instanceId) );
		if( usedSmartCamera == null ) {
			if( m_unusedSmartCameras.Count > 0 ) {
				usedSmartCamera = m_unusedSmartCameras[0];
				m_unusedSmartCameras.RemoveAt( 0 );
			} else {
				usedSmartCamera = new TransformBlend();
			}
			
			m_currentSmartCameras.Add( usedSmartCamera );
		}
		
		usedSmartCamera.BlendTo( parent, distance, blendTime );
	}
	
	public void ResetState() {
		for( int i=0; i<m_currentSmartCameras.Count; ++i ) {
			m_currentSmartCameras[i].Clear();
		}
		m_dynamicCameraParameters.ApplyDefault();
	}
	
	public void Shake(float blendTime, int mask) {
		m_dynamicCameraParameters.Reset(blendTime, mask);
		
		// Bit 16 of the mask also resets the active transform blends with the same blend time.
		if( (mask & 16) > 0 ) {
			for( int i=0; i<m_currentSmartCameras.Count; ++i ) {
				m_currentSmartCameras[i].Reset(blendTime);
			}
		}
	}
	
	private void UpdateModifier() {
		List<ICameraModifier> hits = m_smartCameraOrganizer.GetTrackedTargets();
		// With no triggers the dynamic parameters pass through unchanged.
		if( hits.Count == 0 ) {
			m_finalModifier = m_dynamicCameraParameters.CurrentParameters;
			return;
		}
		
		MergeEmpty( ref m_finalModifier );
		
		// Influences below 0.001 are skipped; if every trigger is skipped, the total stays 0 and
		// MergeDefaultTail fills the whole result from the current parameters.
		for( int i=0; i<hits.Count; ++i ) {
			hits[i].EvaluateInfluence( m_centerPosition );
			if( hits[i].Parameters.influence > 0.001f ) {
				PlusMerge( ref m_finalModifier, hits[i].Parameters );
			}
		}
		
		// A total influence of 1.6 from two triggers of 0.8 is divided back to 1; a single trigger
		// of 0.4 gets the remaining 0.6 from the current parameters; exactly 1 is left as is.
		if( m_finalModifier.influence > 1.0f ) {
			Normalize( ref m_finalModifier );
		} else if( m_finalModifier.influence < 1.0f ) {
			MergeDefaultTail( ref m_finalModifier );
		}
	}
	
	private void PlusMerge( ref CameraModifierParameters result, CameraModifierParameters item ) {
		// Absolute items add their own values weighted by influence; other items scale distance
		// and pitch by the current parameters, while vertical shift is added the same way in both
		// branches.
		if( item.absolute )
		{
			result.distanceMax += item.distanceMax * item.influence;
			result.distanceMin += item.distanceMin * item.influence;
			
			result.pitchMax += item.pitchMax * item.influence;
			result.pitchMin += item.pitchMin * item.influence;
			
			result.verticalShiftMax += item.verticalShiftMax * item.influence;
			result.verticalShiftMin += item.verticalShiftMin * item.influence;
		}
		else
		{
			CameraModifierParameters current = m_dynamicCameraParameters.CurrentParameters;
			
			result.distanceMax += item.distanceMax * current.distanceMax * item.influence;
			result.distanceMin += item.distanceMin * current.distanceMin * item.influence;
			
			result.pitchMax += item.pitchMax * current.pitchMax * item.influence;
			result.pitchMin += item.pitchMin * current.pitchMin * item.influence;
			
			result.verticalShiftMax += item.verticalShiftMax * item.influence;
			result.verticalShiftMin += item.verticalShiftMin * item.influence;
		}
		
		result.influence += item.influence;
	}
	
	private void Normalize( ref CameraModifierParameters merged ) {
		float factor = 1.0f / merged.influence;
		merged.distanceMax *= factor;
		merged.distanceMin *= factor;
		merged.pitchMax *= factor;
		merged.pitchMin *= factor;
		merged.verticalShiftMax *= factor;
		merged.verticalShiftMin *= factor;
		merged.influence = 1.0f;
	}
	
	private void MergeDefaultTail( ref CameraModifierParameters merged ) {
		float factor = 1.0f - merged.influence;
		CameraModifierParameters current = m_dynamicCameraParameters.CurrentParameters;
		
		merged.distanceMax = merged.distanceMax + current.distanceMax * factor;
		merged.distanceMin = merged.distanceMin + current.distanceMin * factor;
		
		merged.pitchMax = merged.pitchMax + current.pitchMax * factor;
		merged.pitchMin = merged.pitchMin + current.pitchMin * factor;
		
		merged.verticalShiftMax = merged.verticalShiftMax + current.verticalShiftMax * factor;
		merged.verticalShiftMin = merged.verticalShiftMin + current.verticalShiftMin * factor;
		
		merged.influence = 1.0f;
	}

	private void MergeEmpty( ref CameraModifierParameters merged ) {
		merged.distanceMax = 0.0f;
		merged.distanceMin = 0.0f;
		
		merged.pitchMax = 0.0f;
		merged.pitchMin = 0.0f;
		
		merged.verticalShiftMax = 0.0f;
		merged.verticalShiftMin = 0.0f;
		
		merged.influence = 0.0f;
	}

	private void UpdateGroundDistance() {
		Vector3 position = m_centerPosition + m_offset;
		float depth = GetTerrainDistance( position );
		
		float newGroundDistance = 0.0f;
		// With a minimum of 1 and the probed point 0.2 above ground, the target lift is 0.8;
		// points at least the minimum above ground get no lift.
		if( depth < m_minGroundDistance ) {
			newGroundDistance = m_minGroundDistance - depth;
		}
		
		float strength;
		//min
		if( !IsHit( position + new Vector3(0.0f,  m_groundDistance + m_visibilityOffset - 1.0f, 0.0f), out strength ) ) {
			//max
			if( !IsHit( position + new Vector3(0.0f,  m_groundDistance + m_visibilityOffset, 0.0f), out strength ) ) {
				m_visibilityOffset += m_regainLineOfSightSpeed * GameTime.GetDeltaTime();
			}
		} else {
			// Lowers the offset only while it is positive and the point 2 units lower also sees
			// the center, so a blocked lower point holds it steady.
			if( m_visibilityOffset > 0.0f 
			&& IsHit( position + new Vector3(0.0f,  m_groundDistance + m_visibilityOffset - 2.0f, 0.0f), out strength ) ) {
				m_visibilityOffset -= m_regainLineOfSightSpeed * GameTime.GetDeltaTime();
			}
		}
		
		m_groundDistance = AngleMath.Lerp( m_groundDistance, newGroundDistance, 0.96f, GameTime.GetDeltaTime() );
	}

	private float GetTerrainDistance(Vector3 position) {
		RaycastHit hit;
		if( Physics.Raycast( position + GROUND_RAY_START_OFFSET, CameraConstants.Down, out hit, MAX_GROUND_RAY_DISTANCE, m_collisionLayerMask, QueryTriggerInteraction.Ignore) ) {
			// Subtracting the start height gives the distance from the point down to the ground; a
			// hit at 17 means 2 units above, a hit at 12 means 3 units below, and a miss reports
			// the full 30.
			return hit.distance - GROUND_RAY_START_OFFSET.y;
		}
		return MAX_GROUND_RAY_DISTANCE;
	}

	private bool IsHit(Vector3 position, out float strength) {
		RaycastHit hit;
		// Casts from the point toward the center for the current orbit distance; a clear line
		// returns true with strength 0, a blocked one returns false with strength falling from 1
		// toward 0 as the hit moves farther from the point.
		if( !Physics.Raycast( position, m_centerPosition - position, out hit, m_distance, m_collisionLayerMask, QueryTriggerInteraction.Ignore) ) {
			strength = 0.0f;
			return true;
		}
		
		strength = 1.0f - hit.distance / m_distance;
		return false;
	}
}
