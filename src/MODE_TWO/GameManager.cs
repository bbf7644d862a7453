/*
 * Runs one round of the second game mode. Update reads the shared GameState each frame: it scrolls
 * the floor texture, records a jump on click, and turns a Pause into either a one-time revive
 * offer or game over. A recorded jump is applied in FixedUpdate through ManController, and
 * enableJump, called from ManController's collisions, reopens input only after a landing. At start
 * the 18 cubes are shuffled into result and laid out along negative z. cubeReset(n) later moves
 * cube result[(n-4)%18] to one unit past result[(n+13)%18], which is the one placed just before
 * it, so the 18 cubes are reused as a loop. index is the score shared with the other classes.
 */
using DG.Tweening;
using UnityEngine;

namespace MODE_TWO {
    public class GameManager : MonoBehaviour {
        #region 单例
        /// <summary>
        /// Set to the latest instance in Awake; other classes reach index, distance and the helpers
        /// below through it.
        /// </summary>
        public static GameManager Instance;

        private void Awake()
        {
            Instance = this;
        }
        #endregion

        #region 变量声明
        public Transform Eye;
        public Transform Player;
        public Transform project;

        /// <summary>
        /// Always indexed through result, so cube[result[i]] is the i-th cube along the path; 18
        /// entries are expected.
        /// </summary>
        public GameObject[] cube = new GameObject[18];
        private readonly string SELECTED = "SELECTED";
        private readonly string ITEM = "ITEM";

        /// <summary>
        /// _isJumpFinished blocks clicks until a landing, _doJump carries a click from Update into
        /// FixedUpdate, and _reviveOnce allows one revive offer per round.
        /// </summary>
        private bool _isJumpFinished = false;
        private bool _doJump = false;
        private bool _reviveOnce = false;

        /// <summary>
        /// z of each path slot, written by setCube; slot 0 is at _startPos and later slots go more
        /// negative.
        /// </summary>
        private float[] _cubePos = new float[18];
        private float _startPos;

        public int[] result;

        /// <summary>
        /// Score, counted up by ManController for each new cube landed on; values 5 and 6 switch on
        /// lava and the revive offer elsewhere.
        /// </summary>
        public int index = 0;
        private int _best;
        public float distance = 0;

        public Material[] skyMat = new Material[2];

        public Texture[] planeTex = new Texture[2];
        /// <summary>
        /// One scroll offset shared by plane and lava, so the lava texture continues from where the
        /// plane's offset stopped.
        /// </summary>
        public float offsetY = 0;
        public Transform plane;

        public Transform lava;

        public ParticleSystem bubbleEffect;
        #endregion

        private void OnEnable()
        {
            transform.localRotation = Quaternion.Euler(0, 0, 0);
            // Restores the stored skin choice; Player needs at least 18 children.
            selectWhichPlayer(PlayerPrefs.GetInt(SELECTED, 0), 18);
        }

        private void Start()
        {
            GameState.state = GameState.State.Empty;
            // Starts true so the very first click can jump before any landing has happened.
            _isJumpFinished = true;
            _reviveOnce = true;
            _startPos = -1.8f;
            index = 0;
            distance = 0f;
            offsetY = 0f;

            _rollPlaneMat();
            // Order matters: result must exist before setCube indexes cube through it.
            getDiffRandomNums(18, 18);
            setCube(2);
            doCameraInit();
            playParticle(false);
        }

        private void Update()
        {
            switch (GameState.state)
            {
                case GameState.State.Play:
                    // From index 5 the lava is up, so its texture scrolls at 0.2 instead of the
                    // plane's 0.8.
                    if (index >= 5)
                    {
                        lavaMoveY(0.2f);
                    }
                    else
                    {
                        planeMoveY(0.8f);
                    }
                    // Only the click is recorded here; the force is added in FixedUpdate on the
                    // next physics step.
                    if (Input.GetMouseButtonDown(0) && _isJumpFinished)
                    {
                        _isJumpFinished = false;
                        _doJump = true;
                    }
                    break;
                case GameState.State.Pause:
                    AudioManager.Instance.BGM.Pause();
                    // First Pause of the round saves the score and offers a revive, and switching
                    // to Empty makes this run once; a later Pause goes straight to Over.
                    if (_reviveOnce)
                    {
                        saveBest();
                        UIManager.Instance.showRevivePanel();
                        GameState.state = GameState.State.Empty;
                        _reviveOnce = false;
                    }
                    else
                    {
                        GameState.state = GameState.State.Over;
                    }
                    break;
                case GameState.State.Over:
                    // The shake starts 0.2 s later and opens the over panel when done; switching
                    // to Empty keeps this block from repeating next frame.
                    Invoke("doCameraShake", 0.2f);
                    AudioManager.Instance.BGM.Pause();
                    saveBest();
                    UIManager.Instance.hideScorePanel();
                    GameState.state = GameState.State.Empty;
                    break;
                default:
                    break;
            }
        }

        private void FixedUpdate()
        {
            if (_doJump)
            {
                // _doJump is cleared after use, so one click gives exactly one upward force.
                AudioManager.Instance.jumpSoundPlay();
                ManController.Instance.doJump();
                _doJump = false;
            }
        }

        #region 控制摄像机
        public void enableJump(bool isJump)
        {
            // ManController passes true when the man lands on a cube or the plane and false when
            // any contact ends.
            if (isJump)
            {
                _isJumpFinished = true;
            }
            else
            {
                _isJumpFinished = false;
            }
        }

        /// <summary>
        /// 镜头震动
        /// </summary>
        public void doCameraShake()
        {
            // Shakes for 0.4 s with strength 0.1 and 20 vibrations; the over panel only appears
            // after the shake completes.
            Eye.DOShakePosition(0.4f, 0.1f, 20, 100f, false).OnComplete(() =>
            {
                UIManager.Instance.showOverPanel();
            });
        }

        /// <summary>
        /// 镜头初始化
        /// </summary>
        public void doCameraInit()
        {
            // Tweens the camera to height 0.828 over half a second at round start.
            Eye.DOMoveY(0.828f, 0.5f);
        }
        #endregion

        /// <summary>
        /// 选择使用哪个Player
        /// </summary>
        /// <param name="which">Item</param>
        /// <param name="count">总数</param>
        public void selectWhichPlayer(int which, int count)
        {
            // Hides the first count skins so only the chosen child stays active; which must be
            // below the child count.
            for (int i = 0; i < count; i++)
            {
                Player.GetChild(i).gameObject.SetActive(false);
            }
            PlayerPrefs.SetInt(SELECTED, which);
            Player.GetChild(which).gameObject.SetActive(true);
            // project follows the chosen skin by becoming its child, placed one unit ahead on
            // local z.
            project.parent = Player.GetChild(which);
            project.transform.localPosition = new Vector3(0, 0, 1f);
        }

        #region 设置方格

        /// <summary>
        /// 设置方格位置
        /// </summary>
        /// <param name="index">区分切换关卡</param>
        public void setCube (int index)
        {
            // Slot 0 sits at -1.8, and slots 1 to 3 step 1.5 apart (-3.3, -4.8, -6.3). From slot 4
            // the gap is random between 0.8+i*0.01 and 0.9+i*0.01, e.g. 0.84–0.94 at i=4 and
            // 0.97–1.07 at i=17, so the gaps widen slightly along the path.
            for (int i = 0; i < 18; i++)
            {
                if (i == 0)
                {
                    _cubePos[i] = _startPos;
                }
                else if (i < 4) //前四个方块
                {
                    _cubePos[i] = _cubePos[i - 1] - 1.5f; 
                }
                else
                {
                    distance = 0f;
                    _cubePos[i] = _cubePos[i - 1] - Random.Range(0.8f + i * 0.01f + distance, 0.9f + i * 0.01f + distance);
                }
                
                // Only z is laid out; x is set to 0 and each cube keeps its own height.
                cube[result[i]].transform.position = new Vector3(0, cube[result[i]].transform.position.y, _cubePos[i]);
            }
        }
        
        /// <summary>
        /// 重置方块
        /// </summary>
        public void cubeReset(int n)
        {
            //当前序列index为result[(n-4)%18]
            cube[result[(n - 4) % 18]].transform.position = new Vector3(0, cube[result[(n - 4) % 18]].transform.position.y, cube[result[(n + 13) % 18]].transform.position.z - (1f + distance));
        }

        /// <summary>
        /// 取出和之后的18个方块中的18个Item
        /// </summary>
        public void getDiffRandomNums(int total, int n)
        {
            // Partial Fisher–Yates: each step picks a random unused slot, moves the last unused
            // value into it and shrinks the range, so no value repeats. n must not exceed total,
            // and 18 and 18 gives a permutation of 0..17.
            int[] source = new int[total];
            result = new int[n];
            for (int i = 0; i < total; i++)
            {
                source[i] = i;
            }

            int target = total - 1;
            for (int i = 0; i < n; i++)
            {
                // Random.Range with ints excludes its upper bound, hence target + 1.
                int index = Random.Range(0, target + 1);
                result[i] = source[index];
                source[index] = source[target];
                target--;
            }
        }
        #endregion

        #region 辅助函数
        public void saveBest()
        {
            // Keeps the larger of the stored best and the current index (stored 7 and index 4 keep
            // 7); SCORE always gets this round's index.
            int cur = PlayerPrefs.GetInt("BEST", 0);
            _best = cur > index ? cur : index;
            PlayerPrefs.SetInt("BEST", _best);
            PlayerPrefs.SetInt("SCORE", index);
        }

        public void floorIsLava(bool islava)
        {
            // Lava slides in on z and rises to 0.05 over 2 s, and the plane is hidden only once
            // the z tween ends; the sky switches to the second material.
            if (islava) 
            {
                AudioManager.Instance.lavaComeSoundPlay();
                lava.gameObject.SetActive(true);
                lava.DOMoveZ(0, 2).OnComplete(() =>
                {
                    plane.gameObject.SetActive(false);
                });
                lava.DOMoveY(0.05f, 2);
                RenderSettings.skybox = skyMat[1];
            } 
            else 
            {
                // Restores the first sky and the plane and hides the lava.
                RenderSettings.skybox = skyMat[0];
                plane.gameObject.SetActive(true);
                lava.gameObject.SetActive(false);
            }
        }

        public void playParticle(bool isPlay)
        {
            if (isPlay)
            {
                // Resets the scale each time so the 3 s shrink of z to 0.5 starts from full size;
                // the object hides when the shrink ends.
                bubbleEffect.gameObject.SetActive(true);
                bubbleEffect.transform.localScale = new Vector3(1, 1, 1);
                bubbleEffect.Play();
                bubbleEffect.transform.DOScaleZ(0.5f, 3).OnComplete(() =>
                {
                    bubbleEffect.gameObject.SetActive(false);
                });
            }
            else
            {
                bubbleEffect.Stop();
                bubbleEffect.gameObject.SetActive(false);
            }
        }

        private void _rollPlaneMat()
        {
            // Picks one of the two plane textures with equal odds.
            float p = Random.Range(0f, 1f);
            if (p < 0.5f)
            {
                plane.GetComponent<MeshRenderer>().material.mainTexture = planeTex[0];
            }
            else
            {
                plane.GetComponent<MeshRenderer>().material.mainTexture = planeTex[1];
            }
        }

        public void ctnGame()
        {
            // Continue after a revive: stops the bubbles and moves the man and cube row back to
            // the start.
            playParticle(false);
            ManController.Instance.resetMan();
        }

        public void planeMoveY(float speed)
        {
            // The offset grows with frame time, so the speed is per second, not per frame.
            offsetY += Time.deltaTime * speed;
            plane.GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(0, offsetY);
        }

        public void lavaMoveY(float vel)
        {
            offsetY += Time.deltaTime * vel;
            // Lava keeps a fixed x offset of 0.5 while y scrolls.
            lava.GetComponent<MeshRenderer>().material.mainTextureOffset = new Vector2(0.5f, offsetY);
        }
        #endregion
    }
}
