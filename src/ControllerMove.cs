using System.Collections.Generic;
using UnityEngine;
using Valve.VR;

/// <summary>
/// Drives the rider each frame once the run has started: tree hits, ground contact, lean steering,
/// boost and the shared speed and altitude read by the display.
/// </summary>
public class ControllerMove : MonoBehaviour
{
    public float speed = 0.15f;
    public float slideSpeed = 0.05f;
    public float steerFactor = 0.4f;
    public float gravityFactor = 1f;
    private float distToGround = 1.2f;

    private Rigidbody rigidBody;
    Vector3 gravity = Vector3.zero;
    public static Vector3 velocity;
    public static float height;

    public LayerMask groundMask;

    public ParticleSystem snowSpray;
    public TrailRenderer leftTrail;
    public TrailRenderer rightTrail;

    public GameObject skis;

    //SteamVR Controls
    public SteamVR_Input_Sources handLeft;
    public SteamVR_Input_Sources handRight;
    public SteamVR_Action_Boolean boost;
    public SteamVR_Action_Vector2 steer;

    private bool grounded;

    private List<Vector3> treePos = new List<Vector3>();

    // Start is called before the first frame update
    void Start()
    {
        rigidBody = GetComponent<Rigidbody>();
        height = transform.position.y;

        InitTreePos();
    }

    // 少しでも実装を楽にするために、当たり判定を木という円だったという仮定やでー。そしたら少しは楽やと思うで
    void InitTreePos()
    {
        // (1)Terrain Dataを変数に持つ
        TerrainData tData = Terrain.activeTerrain.terrainData;
        Vector3 terrainPos = Terrain.activeTerrain.transform.position;

        // (2)Terrainの横幅、縦幅、標高[m]を取得する。
        float aX = tData.size.x;
        float aZ = tData.size.z;
        float aY = tData.size.y;

        // (3)木の情報のリスト<TreeInstanceクラス>からすべての要素をforeachでひとつずつ取り出して情報を読み込む
        foreach (TreeInstance inst in tData.treeInstances)
        {
            // (4)木の位置情報は0-1で保存されているので実際のスケールに
            // Tree positions are stored normalised to 0..1 over the terrain, so each axis is
            // scaled by terrain size; 0.5 on a 1000-wide terrain gives 500.
            Vector3 localPos = new Vector3(inst.position.x * aX, inst.position.y * aY, inst.position.z * aZ);
            treePos.Add(localPos + terrainPos);
        }
    }

    bool CheckTreeCollision()
    {
        if (treePos.Count == 0)
        {
            return false;
        }
        // Nearest-tree search is linear over every tree, each frame; trees are treated as points,
        // so a hit means the rider is within 2.2 units of a tree base.
        float min = (transform.position - treePos[0]).magnitude;//一番近いツリー
        foreach (Vector3 tree in treePos)
        {
            float distance = (transform.position - tree).magnitude;//プレイヤーからtreeの距離
            if (distance < min)
            {
                min = distance;
            }
        }//最後はmin値決定
        if (min <= 2.2f)
        {
            return true;
        }
        return false;
    }

    // Update is called once per frame
    void Update()
    {
        if (HudStart.gameStarted == false)
        {

            return;
        }

        if (CheckTreeCollision() == true)
        { //木と衝突だったら
            // Uses last frame's scaled velocity; slow contact with a tree does nothing, so the
            // rider can brush past or push off.
            if (ControllerMove.velocity.magnitude > 3)
            {//早かったらやり直し
                // Cleared before the reload because this flag is static and survives the scene
                // load; without it the new run would start before the panel is used.
                HudStart.gameStarted = false;//ゲームをまず終わらせて
                UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);//最初からやり直し
            }
        }

        RaycastHit hit;

        // Ray length is the ground distance plus 0.3 of slack so small bumps still count as
        // grounded.
        grounded = Physics.Raycast(transform.position, Vector3.down, out hit, distToGround + .3f);
        if (grounded == true)
        {
            // Crossing the skis' right axis with the surface normal gives a direction along the
            // slope; rotating it -90 degrees about that axis tilts the skis to match the ground.
            Vector3 normal = Vector3.Cross(skis.transform.right, hit.normal);
            skis.transform.rotation = Quaternion.LookRotation(Quaternion.AngleAxis(-90, skis.transform.right) * normal);
        }
        snowSpray.enableEmission = grounded;
        snowSpray.startSpeed = velocity.magnitude / 3;
        leftTrail.emitting = grounded;
        rightTrail.emitting = grounded;
        // Gravity builds up by 0.098 per frame while airborne and is zeroed on landing, so its
        // pull depends on frame rate.
        gravity.y -= 0.098f;
        if (grounded && gravity.y < 0)
        {
            gravity.y = 0;
        }

        // Crouching lowers the head and raises boost: a head at 1.5 gives 0.5, at 1.0 gives 1.0. A
        // head above 2 makes boost push backwards.
        float vtc_speed = 2f - Camera.main.transform.localPosition.y;
        Debug.Log(Camera.main.transform.localPosition.x);
        float x = Mathf.Clamp(Camera.main.transform.localPosition.x, -1, 1);
        // Dead zone of 0.1 so a level head does not steer.
        if (-0.1f < x && x < 0.1f)
        {
            x = 0;
        }
        float hor_speed = x * 3.5f;//Most important part Hor_speed decide the ability to turn the snowkite
        float boostPower = boost.GetState(handRight) ? 1.0f : 0.0f;
        Vector3 forward = rigidBody.transform.forward;
        rigidBody.velocity += forward.normalized * speed * boostPower * vtc_speed;
        rigidBody.AddForce(gravity * Time.deltaTime * gravityFactor);
        if (grounded)
        {
            rigidBody.velocity = Quaternion.AngleAxis(hor_speed * steerFactor, rigidBody.transform.up) * rigidBody.velocity;
        }
        transform.RotateAround(transform.position, transform.up, hor_speed * steerFactor);
        // Scaled by frame time times 100 so the displayed number and the tree speed test share one
        // unit; at 0.01 s frames it equals the rigidbody velocity. Paused, it keeps its last value.
        if (Time.deltaTime > 0)
        {
            velocity = rigidBody.velocity / (Time.deltaTime * 100);
        }
        height = transform.position.y;
    }
}
