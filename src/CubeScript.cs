/*
 * Drives one sliding block of a stacking game. Start picks the travel axis from the first target,
 * and Update slides the block between two target points at StackMain.cubeSpeed until the first
 * accepted tap. That tap settles the block in one of three ways. It is trimmed to its overlap with
 * the parent block and a colored fall-off piece is spawned, or it snaps to the center for a bonus
 * effect, or it gets a Rigidbody and falls. Each outcome reports to StackMain and later, through
 * Invoke, asks for the next block or for game over, then removes this component.
 */
using UnityEngine;

public class CubeScript : MonoBehaviour
{
    public Transform firstTarget;
    public Transform secondTarget;
    /// <summary>
    /// The end the block is heading for; it swaps when the block comes within 2 units of either
    /// end.
    /// </summary>
    Transform target;
    MeshRenderer thisMesh;

    /// <summary>
    /// Face colors set by StackMain.GenerateCube, so a fall-off piece matches this block.
    /// </summary>
    public Color leftColor;
    public Color topColor;
    public Color rightColor;

    bool move;
    Vector3[] baseVertices;

    /// <summary>
    /// True when the first target has a local z of 0; the overlap test and trimming then use x,
    /// otherwise z.
    /// </summary>
    bool scaleInX;

    /// <summary>
    /// Sorting-order offset for whatever falls: -50 or 150, chosen by the axis and the side of the
    /// parent the block overshot.
    /// </summary>
    int fallOffRenderOreder;
    GameObject fallOff;

    /// <summary>
    /// Cleared by the first tap, so each block settles only once.
    /// </summary>
    bool canClick;

    // Start is called before the first frame update
    public void Start()
    {
        target = firstTarget;
        thisMesh = GetComponent<MeshRenderer>();

        if(firstTarget.localPosition.z != 0)
        {
            scaleInX = false;
        }
        else
        {
            scaleInX = true;
        }

        canClick = true;
        move = true;
    }

    void Update()
    {
        if(move)
        {
            // Reaching one end retargets the other, so the block ping-pongs until move is cleared.
            if (Vector2.Distance(transform.transform.position, firstTarget.position) <= 2f)
            {
                target = secondTarget;
            }
            else if (Vector2.Distance(transform.transform.position, secondTarget.position) <= 2f)
            {
                target = firstTarget;
            }

            transform.position = Vector3.MoveTowards(transform.position, target.position, StackMain.cubeSpeed * Time.deltaTime);
        }
        // Read every frame, so no tap is missed; a tap on the exit menu's buttons does not drop the
        // block.
        if (Input.GetMouseButtonDown(0) && canClick && !StackMain.Instance.exitMenu.activeSelf)
        {
            canClick = false;
            // Positions are local to the parent block, which has size 1 here, so an offset below 1
            // on the travel axis means some overlap. && binds tighter than ||, so each axis test
            // pairs with its own direction.
            if (Mathf.Abs(transform.localPosition.z) < 1 && !scaleInX || Mathf.Abs(transform.localPosition.x) < 1 && scaleInX)
            {
                Mesh mesh = GetComponent<MeshFilter>().mesh;
                // Offsets of 0.025 or less on both axes count as a perfect drop and are not
                // trimmed.
                if (Mathf.Abs(transform.localPosition.x) > 0.025f || Mathf.Abs(transform.localPosition.z) > 0.025f)
                {
                    fallOff = Instantiate(StackMain.Instance.cubeFalloffPrefab);
                    fallOff.transform.SetParent(transform.parent);
                    fallOff.transform.localRotation = Quaternion.identity;

                    if (scaleInX)
                    {
                        // r is the kept fraction. With x = 0.3, r = 0.7, so the block scales from
                        // its spawn scale of 1 to 0.7 and the piece gets 0.3.
                        float r= Mathf.Clamp01(Mathf.Abs(1 - Mathf.Abs(transform.localPosition.x)));
                        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x * r), transform.localScale.y, transform.localScale.z);
                        fallOff.transform.localScale = new Vector3(1 - transform.localScale.x, 1, 1);

                        if(transform.localPosition.x > 0)
                        {
                            // Keeps the block flush with the parent's edge. For x = 0.3 the block
                            // moves to 0.15 and spans -0.2 to 0.5. The piece sits at 0.65 and
                            // spans 0.5 to 0.8, so together they cover the original -0.2 to 0.8.
                            transform.localPosition = new Vector3(0.5f - (0.5f * r), transform.localPosition.y, transform.localPosition.z);
                            fallOff.transform.localPosition = new Vector3(0.5f + (0.5f * (1 - r)), transform.localPosition.y, transform.localPosition.z);
                            fallOffRenderOreder = -50;
                        }
                        else
                        {
                            transform.localPosition = new Vector3(-0.5f + (0.5f * r), transform.localPosition.y, transform.localPosition.z);
                            fallOff.transform.localPosition = new Vector3(-0.5f - (0.5f * (1 - r)), transform.localPosition.y, transform.localPosition.z);
                            fallOffRenderOreder = 150;
                        }
                    }
                    else
                    {
                        // Same trim as the x branch, along z.
                        float r = Mathf.Clamp01(Mathf.Abs(1 - Mathf.Abs(transform.localPosition.z)));
                        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, Mathf.Abs(transform.localScale.z * r));
                        fallOff.transform.localScale = new Vector3(1, 1, 1 - transform.localScale.z);

                        if (transform.localPosition.z > 0)
                        {
                            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0.5f - (0.5f * r));
                            fallOff.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0.5f + (0.5f * (1 - r)));
                            fallOffRenderOreder = 150;
                        }
                        else
                        {
                            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -0.5f + (0.5f * r));
                            fallOff.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -0.5f - (0.5f * (1 - r)));
                            fallOffRenderOreder = -50;
                        }
                    }

                    SetFallofColor(fallOff);
                    StackMain.Instance.PlayStackInPlace();

                    // The next block spawns after 1 s. The piece is removed after 2 s.
                    Invoke("GenerateNext", 1f);
                    Invoke("KillFallOff", 2f);
                }
                else
                {
                    Debug.Log("right in center");

                    // Exactly on top of the parent: one unit up, with no x or z offset.
                    transform.localPosition = Vector3.up;
                    StackMain.Instance.StackInCenter();
                    CameraFollow.Instance.Vibrate();
                    StackMain.Instance.collisionEffect.transform.position = transform.position;
                    StackMain.Instance.collisionEffect.Emit(5);

                    Invoke("GenerateNextIfCenter",1f);
                }
                // Scored for both trimmed and centered drops; a miss scores nothing.
                StackMain.Instance.AddOneScore();
            }
            else
            {
                // No overlap: the side-based offset goes on this block itself, since it falls
                // whole.
                if (scaleInX)
                {
                    if(transform.localPosition.x > 0)
                    {
                        fallOffRenderOreder = -50;
                    }
                    else
                    {
                        fallOffRenderOreder = 150;
                    }
                }
                else
                {
                    if (transform.localPosition.z > 0)
                    {
                        fallOffRenderOreder = 150;
                    }
                    else
                    {
                        fallOffRenderOreder = -50;
                    }
                }
                StackMain.Instance.StackFallen();
                thisMesh.sortingOrder += fallOffRenderOreder;
                // With x, z and rotation frozen, gravity can only pull the block straight down.
                Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
                rigidbody.freezeRotation = true;
                rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
                Invoke("GameOver",1.5f);
            }

            move = false;
        }
    }
    void cameraBack()
    {
        CameraFollow.Instance.transform.position = new Vector3(0, 3.19f, -23.23f);
    }

    /// <summary>
    /// Gives the fall-off piece this block's three face colors, at the same vertex indices as
    /// StackMain.RandomizeColor, and shifts its sorting order. The mesh needs at least 20 vertices,
    /// or the writes throw IndexOutOfRangeException. Unlisted vertices keep the all-zero default
    /// Color.
    /// </summary>
    public void SetFallofColor(GameObject _cube)
    {
        Mesh mesh = _cube.GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;

        _cube.GetComponent<MeshRenderer>().material = StackMain.Instance.cubeMat;
        _cube.GetComponent<MeshRenderer>().sortingOrder += fallOffRenderOreder;

        Color[] colors = new Color[vertices.Length];

        colors[0] = leftColor;
        colors[1] = leftColor;
        colors[2] = leftColor;
        colors[3] = leftColor;

        colors[4] = topColor;
        colors[5] = topColor;
        colors[8] = topColor;
        colors[9] = topColor;

        colors[16] = rightColor;
        colors[17] = rightColor;
        colors[18] = rightColor;
        colors[19] = rightColor;

        mesh.colors = colors;
    }

    /// <summary>
    /// Destroys this component, not the GameObject, so the trimmed block stays in the tower.
    /// </summary>
    public void KillFallOff()
    {
        Destroy(fallOff);
        Destroy(this);
    }

    public void GenerateNext()
    {
        StackMain.Instance.GenerateCube();
    }

    /// <summary>
    /// Perfect-drop path: there is no piece to remove, so the component goes right after the next
    /// block is requested.
    /// </summary>
    void GenerateNextIfCenter()
    {
        StackMain.Instance.GenerateCube();
        Destroy(this);
    }

    void GameOver()
    {
        StackMain.Instance.GameOver();
        Destroy(this);
    }
}
