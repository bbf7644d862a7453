/*
 * Moves this object forward every frame while MODE_TWO's game state is Play, with a speed that
 * grows with GameManager.Instance.index.
 */
using UnityEngine;
namespace MODE_TWO {
    public class CubeController : MonoBehaviour
    {
        public static CubeController Instance;
        private float _speed;

        private void Awake()
        {
            Instance = this;
        }
        // Use this for initialization
        void Start()
        {
            _speed = 1.0f;
        }

        // Update is called once per frame
        void Update()
        {
            if (GameState.state == GameState.State.Play)
            {
                // Speed rises by 0.02 per index step and is capped at 1.7, which is reached at
                // index 35. For example, index 10 gives 1.2 units per second, scaled by
                // Time.deltaTime in _cubeMove.
                _speed = 1.0f + GameManager.Instance.index * 0.02f;
                if (_speed >= 1.7f) {
                    _speed = 1.7f;
                }
                _cubeMove(_speed);
            }
        }
        private void _cubeMove(float speed)
        {
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }
    }
}
