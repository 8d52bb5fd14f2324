/*
 * Jitters an object in place every frame. Each axis of the position gets a random offset between
 * minus and plus _speed per second, and the rotation's y component gets one between minus and plus
 * _rotation, both scaled by GameTime's delta time.
 */
using UnityEngine;

public class ButterflyMovement : MonoBehaviour
{
    [SerializeField] 
    private float _speed;
    [SerializeField] 
    private float _rotation;

    private Transform _transform;
    
    private void Start()
    {
        // Cached once in Start, so Update relies on Start having run first.
        _transform = transform;
    }

    private void Update()
    {
        // All three axes use GameTime, so the jitter stops when the game is paused.
        _transform.position =
            new Vector3(_transform.position.x + Random.Range(-_speed, _speed) * GameTime.GetDeltaTime(), 
                _transform.position.y + Random.Range(-_speed, _speed) * GameTime.GetDeltaTime(),
                _transform.position.z + Random.Range(-_speed, _speed) * GameTime.GetDeltaTime());
        _transform.rotation = new Quaternion(transform.rotation.x,
            transform.rotation.y + Random.Range(-_rotation, _rotation) * GameTime.GetDeltaTime(), _transform.rotation.z,
            _transform.rotation.w);
    }
}
