/*
 * Controls the player body. While in Play, Update checks death by position, pushes the body toward
 * its start z and holds it there, and hides it after a deep fall. doJump is called from
 * GameManager's FixedUpdate. OnCollisionEnter counts each new cube into GameManager.index, reopens
 * jumping, recycles cubes from index 4 and brings the lava at 5. resetMan shifts the cube row back
 * after a revive.
 */
using DG.Tweening;
using UnityEngine;

namespace MODE_TWO {
    public class ManController : MonoBehaviour {

        #region 单例
        public static ManController Instance;

        private void Awake()
        {
            Instance = this;
        }
        #endregion

        #region 变量声明
        public bool isRotateY;
        public bool isAnimated;

        private string _lastName;

        private bool _loopOnce;

        private float _zpos;

        private Transform _currentCube;

        public Transform wholeCube;
        #endregion

        private void Start()
        {
            transform.tag = "Player";
            _lastName = string.Empty;
            _loopOnce = true;
            // -1.8 is the start z, the same as GameManager's first cube slot.
            _zpos = -1.8f;

            // The flag is cleared at the end, so only the first load after a retry skips the menu
            // and starts play at once.
            if (PlayerPrefs.GetInt("RETRY_TWO", 0) == 1)//断点重继开始游戏
            {
                // A retry starts lower (0.185) than the 0.5 used otherwise.
                transform.position = new Vector3(0, 0.185f, -1.8f);
                Advertisement.Instance.HideAdmobBar();

                GameState.state = GameState.State.Play;
                UIManager.Instance.hideMainPanel();
                UIManager.Instance.showScorePanel();
                PlayerPrefs.SetInt("RETRY_TWO", 0);
            }
            else
            {
                transform.position = new Vector3(0, 0.5f, -1.8f);
            }

        }
        private void Update()
        {

            if (GameState.state == GameState.State.Play)
            {
                // Death when z reaches -1 or y drops to -0.5; from index 6 a Pause lets
                // GameManager offer a revive, below that it is straight game over.
                if (transform.position.z >= -1f || transform.position.y <= -0.5f) //死亡条件
                {
                    if (GameManager.Instance.index >= 6)
                    {
                        AudioManager.Instance.deathSoundPlay();
                        GameState.state = GameState.State.Pause;
                    }
                    else
                    {
                        GameState.state = GameState.State.Over;
                        AudioManager.Instance.deathSoundPlay();
                    }
                }
            }

            if (GameState.state == GameState.State.Play && _loopOnce && isAnimated)//做动画
            {
                GetComponent<Animation>().enabled = true;
                _loopOnce = false;
            }

            // A steady -z push while ahead of _zpos; the next check snaps z back if it overshoots,
            // so z never stays below -1.8.
            if (transform.position.z > _zpos && GameState.state == GameState.State.Play)//增加下沉的力
            {
                GetComponent<Rigidbody>().AddForce(new Vector3(0, 0, -1f));
            }
            if (transform.position.z < _zpos)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, _zpos);
            }
            if (transform.position.y <= -1f)
            {
                gameObject.SetActive(false);
            }
            
        }

        public void doJump()
        {
            GetComponent<Rigidbody>().AddForce(new Vector3(0, 100, 0));
            // Flips at index 5, 10, 15 and so on, unless isRotateY is set, adding -450 degrees
            // about local x over 0.3 s.
            if (GameManager.Instance.index % 5 == 0 && GameManager.Instance.index > 1 && !isRotateY)
            {
                transform.DORotate(new Vector3(-450, 0, 0), 0.3f, RotateMode.LocalAxisAdd);
            }
        }

        private void OnCollisionEnter(Collision other)
        {
            if (other.gameObject.CompareTag("Cube"))
            {
                AudioManager.Instance.cubeSoundPlay();
                GameManager.Instance.enableJump(true);
                _currentCube = other.transform;

                // Scores only when the cube's name differs from the last cube touched, so bouncing
                // on the same cube counts once.
                if (other.gameObject.name.CompareTo(_lastName) != 0 && GameState.state == GameState.State.Play)
                {
                    GameManager.Instance.index++;
                }
                _lastName = other.gameObject.name;
            }
            if (other.gameObject.CompareTag("Plane"))
            {
                AudioManager.Instance.landSoundPlay();
                GameManager.Instance.enableJump(true);
            }

            // Runs on every collision, cube or plane; repeating with an unchanged index puts the
            // same cube at the same spot again, one unit past the cube before it.
            if (GameManager.Instance.index >= 4)
            {
                GameManager.Instance.distance = 0;
                GameManager.Instance.cubeReset(GameManager.Instance.index);
            }

            // Every collision while index is 5 calls this again.
            if (GameManager.Instance.index == 5)
            {
                GameManager.Instance.floorIsLava(true);
            }
        }

        private void OnCollisionExit(Collision other)
        {
            GameManager.Instance.enableJump(false);
        }

        public void resetMan()
        {
            // Gap between the last landed cube and the start z: a cube at -20.3 gives -18.5, so
            // the row moves +18.5. At least one cube collision must have set _currentCube.
            float distance = _currentCube.position.z - (-1.8f);
            wholeCube.transform.position = new Vector3(wholeCube.transform.position.x, wholeCube.transform.position.y, wholeCube.transform.position.z - distance);
            gameObject.SetActive(true);
            transform.position = new Vector3(0, 0.5f, -1.8f);
        }
    }
}
