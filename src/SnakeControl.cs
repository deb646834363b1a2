/*
 * Drives the snake head in the block mini-game. The head and its segments are children of one
 * parent, and that parent's child count is shown as the life count. While moving up, the head
 * speeds toward a cap and steers horizontally toward the pointer. Touching a numbered block stops
 * it, and it then trades one tail segment for one point off the block every third frame until the
 * block reaches zero or the segments run out. Ball pickups add segments, and Diamond adds a gem.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SnakeControl : MonoBehaviour
{
    public float playeryerSpeed;
    public float playerY;

    /// <summary>
    /// Set to half a unit inside the visible left and right edges, measured at mid-screen.
    /// </summary>
    public static float playerLeftClampX;
    public static float playerRightClampX;
    /// <summary>
    /// Distance from the head to the sibling placed after it in the scene, measured once before
    /// that sibling is destroyed.
    /// </summary>
    public static float offset;

    private Transform parent;

    public SnakeCamControl levelGenerator;
    public ParticleSystem killEffect;
    public GameObject bodyPrefab;
   
    Vector3 startPos;
    private float posy;
    private int frameCounter;
    private int childCtrl;
    private float speed;

    /// <summary>
    /// False while the head rests against a block; StartGame, a cleared block or a moved block set
    /// it back to true.
    /// </summary>
    public static bool moveUp;

    Vector2?[] oldTouchPositionsM = new Vector2?[2];

    float yPosOfCollObj;

    int blockValue;
    TextMesh blockText;
    int numberOfHits;

    GameObject goToDestroy;

    private void Start()
    {
        offset = Vector3.Distance(transform.position, transform.parent.GetChild(transform.GetSiblingIndex() + 1).position);

        Destroy(transform.parent.GetChild(transform.GetSiblingIndex() + 1).gameObject);

        playerLeftClampX = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height / 2f, 0)).x + 0.5f;
        playerRightClampX = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2f, 0)).x - 0.5f;

        // posy is the head's own height; every frame the final position takes y from it, so the
        // pointer only changes x.
        posy = transform.position.y;

        parent = transform.parent;
        speed = 0.05f;
    }

    public void StartGame()
    {
        // Each new segment lands at the end of the parent's children, which is where hits remove
        // segments from.
        for (int i = 0; i < 4; i++)
        {
            GameObject go = Instantiate(bodyPrefab);
            go.transform.SetParent(parent);
            go.transform.rotation = Quaternion.identity;
            go.transform.localScale = transform.localScale;
        }
        transform.position = new Vector2(0f, playerY);
        goToDestroy = null;
        moveUp = true;
        speed = 0.05f;
    }

    void Update()
    {
        if (SnakeCamControl.gameOn)
        {
            SnakeCamControl.s_lifesDisplay.text = parent.childCount.ToString();

            if (moveUp)
            {
                // Gains 0.0001 per frame up to 0.2, so starting from 0.05 it reaches the cap after
                // 1500 frames.
                speed += 0.0001f;
                speed = Mathf.Clamp(speed, 0f, 0.2f);
                posy += speed;
                
                if (Input.GetMouseButtonDown(0))
                {
                    oldTouchPositionsM[0] = null;
                }
                else if (Input.GetMouseButton(0))
                {
                    if (oldTouchPositionsM[0] == null)
                    {
                        oldTouchPositionsM[0] = (Vector2)Input.mousePosition;
                        oldTouchPositionsM[1] = null;
                    }

                    // Eases toward the pointer's world point at a rate set by playeryerSpeed; the
                    // y this produces is overwritten at the end of Update.
                    transform.position = Vector3.Lerp(transform.position, Camera.main.ScreenToWorldPoint(Input.mousePosition), playeryerSpeed * Time.deltaTime);
                    
                    oldTouchPositionsM[0] = (Vector2)Input.mousePosition;
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    oldTouchPositionsM[0] = null;
                }
            }
            else
            {
                if (goToDestroy != null)
                {
                    // One trade every three frames: a block showing 4 takes 12 frames to clear if
                    // enough segments remain.
                    frameCounter++;
                    if (frameCounter >= 3)
                    {
                        frameCounter = 0;
                        numberOfHits++;
                        int remainingValue = blockValue - numberOfHits;
                        blockText.text = remainingValue.ToString();
                        // The block's name carries its remaining value, so touching it again
                        // resumes from there rather than from the start.
                        goToDestroy.name = blockText.text;

                        if (parent.childCount > 1)
                        {
                            killEffect.Emit(Random.Range(20, 35));
                            SnakeCamControl.Instance.PlayObstacleHit();
                            // Destroy takes effect at the end of the frame, so childCount below
                            // still counts this segment.
                            Destroy(parent.GetChild(parent.childCount - 1).gameObject);
                        }
                        else
                        {
                            // With a single child left the snake can't pay, so the game ends and
                            // the display is forced to 0.
                            killEffect.Emit(Random.Range(20, 35));
                            moveUp = false;
                            SnakeCamControl.s_lifesDisplay.text = "0";
                            SnakeCamControl.Instance.GameOver();
                        }
                        

                        // Only exactly zero clears the block; if the game ended on this same step
                        // (the head was the last child) the block stays.
                        if (remainingValue == 0 && parent.childCount > 1)
                        {
                            moveUp = true;
                            Transform blockGroup = goToDestroy.transform.parent;

                            // Turning off every collider in the block's group lets the snake pass
                            // the rest of that row.
                            for (int j = 0; j < blockGroup.childCount; j++)
                            {
                                blockGroup.GetChild(j).GetComponent<BoxCollider2D>().enabled = false;
                            }

                            goToDestroy.SetActive(false);

                            SnakeCamControl.Instance.ObstaclePassed();
                            SnakeCamControl.Instance.AddOneScore();
                            levelGenerator.PositionBlockGroup();

                            
                        }

                    }
                }
            }

            transform.position = new Vector3(Mathf.Clamp(transform.position.x, playerLeftClampX, playerRightClampX), posy, 0f);
        }
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "hehe")
        {
            frameCounter = 0;
            yPosOfCollObj = coll.transform.position.y;
            moveUp = false;
           
            // The block's name must hold an integer, because int.Parse throws on anything else.
            blockValue = int.Parse(coll.name);
            blockText = coll.transform.GetChild(0).GetComponent<TextMesh>();
            numberOfHits = 0;
            goToDestroy = coll.gameObject;
        }
        else if (coll.name == "Diamond")
        {
            coll.gameObject.SetActive(false);

            SnakeCamControl.Instance.AddOneGem();
        }
        else if(coll.tag == "Ball")
        {
            // The pickup's name gives how many segments it adds.
            int count = int.Parse(coll.name);

            SnakeCamControl.Instance.AddOneScore();

            for (int i = 0; i < count; i++)
            {
                GameObject go = Instantiate(bodyPrefab);
                go.transform.SetParent(parent);
                go.transform.rotation = Quaternion.identity;
                go.transform.localScale = transform.localScale;
            }

            SnakeCamControl.Instance.PlayLivesCollected();
            coll.gameObject.SetActive(false);
        }
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.tag == "hehe")
        {
            // A block still at the height where it was hit keeps the snake stopped; only a block
            // whose height has changed since contact lets it move on.
            if (coll.transform.position.y != yPosOfCollObj)
            {
                moveUp = true;
            }
        }
    }
}
