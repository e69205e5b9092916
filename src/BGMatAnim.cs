/*
 * Scrolls three texture layers of the background material so they follow the player's movement and
 * drift over time. OnEnable matches their vertical tiling to the screen's aspect ratio and
 * subscribes to game-stage changes, which swap in that stage's material. Update turns the player's
 * movement in each frame into per-layer texture offsets.
 */
using UnityEngine;

public class BGMatAnim : MonoBehaviour
{
    public Renderer rend;
    private Material sharedMat;
    public Vector2 speed1;
    public Vector2 speed2;
    public Vector2 speed3;
    public float animFirection;
    public Vector2 speedMultiPlier = Vector2.one;

    private Transform planeTransform;
    private Vector2 c1Pos;
    private Vector2 c2Pos;
    private Vector2 c3Pos;
    private Vector3 planeOldPos;


    private void Awake()
    {
        sharedMat = rend.sharedMaterial;

    }

    private void Start()
    {
        planeTransform = GameObject.FindGameObjectWithTag("Player").transform;
        this.planeOldPos = this.planeTransform.position;
    }


    private void OnEnable()
    {
        float ratio;
        Vector2 scale;
        float tilingX;

        c1Pos = c2Pos = c3Pos = Vector2.zero;
        // On a 1080x1920 screen the ratio is about 1.78, so a tiling of (2, 1) becomes (2, 3.56);
        // only each layer's x tiling is kept.
        ratio = (float)Screen.height / Screen.width;

        scale = sharedMat.GetTextureScale("_MainTex");
        sharedMat.SetTextureScale("_MainTex",new Vector2(scale.x,scale.x * ratio));
        tilingX = sharedMat.GetTextureScale("_MainTex2").x;
        sharedMat.SetTextureScale("_MainTex2", new Vector2(tilingX, tilingX * ratio));
        tilingX = sharedMat.GetTextureScale("_Cloud").x;
        sharedMat.SetTextureScale("_Cloud", new Vector2(tilingX, tilingX * ratio));

        if (DataClass.Instance != null)
        {
            GameStageChange(DataClass.Instance.gameData.GameStage);
            DataClass.Instance.gameData.OnGameStageChange.OnAction += GameStageChange;
        }
    }


    private void OnDisable()
    {
        if (DataClass.Instance != null)
        {
            DataClass.Instance.gameData.OnGameStageChange.OnAction -= GameStageChange;
        }
    }

    private void Update()
    {
        Quaternion invertRot;
        Vector3 relativePos;
        invertRot = Quaternion.Euler(0f,0f,-planeTransform.eulerAngles.z);

        // Undoing the player's z rotation puts its movement in its own axes, so relativePos.x is
        // its sideways travel.
        relativePos = (invertRot*(planeTransform.position - this.planeOldPos));


        // x follows that sideways travel, while y advances by speed times smoothDeltaTime, so the
        // layers drift even when the player stands still.
        this.c1Pos += (Vector2)(Quaternion.Euler(0f, 0f, planeTransform.eulerAngles.z)*(new Vector3(relativePos.x* speed1.x* this.speedMultiPlier.x, speed1.y * this.speedMultiPlier.y * Time.smoothDeltaTime, 0f)));
        this.c2Pos += (Vector2)(Quaternion.Euler(0f, 0f, planeTransform.eulerAngles.z)*(new Vector3(relativePos.x * speed2.x* this.speedMultiPlier.x, speed2.y * this.speedMultiPlier.y * Time.smoothDeltaTime, 0f)));
        this.c3Pos += (Vector2)(Quaternion.Euler(0f, 0f, planeTransform.eulerAngles.z)*(new Vector3(relativePos.x * speed3.x * this.speedMultiPlier.x, speed3.y * this.speedMultiPlier.y * Time.smoothDeltaTime, 0f)));


        sharedMat.SetTextureOffset("_MainTex", this.c1Pos);
        sharedMat.SetTextureOffset("_MainTex2", this.c2Pos);
        sharedMat.SetTextureOffset("_Cloud", this.c3Pos);
        // The next frame then measures only its own movement.
        this.planeOldPos = planeTransform.position;
    }

    private void GameStageChange(int stage)
    {
        // Reading sharedMaterial after assigning rend.material points later offset and tiling
        // edits at the new material.
        rend.material = AppData.Instance.stageData[stage].bgMAt;
        sharedMat = rend.sharedMaterial;
    }
}
