/*
 * Handles dropping a bomb or freeze power-up on the map. Aiming works only while the game runs
 * unpaused in the default mouse state and the pointer is above the bottom 80 pixels. If
 * Menu.IsBombActive or Menu.IsFreezeActive is set, holding the button shows the pricel sight at
 * the pointer, and releasing it places BombRadius there and starts BombFly. BombFly clears the
 * Menu flag and spends one item through AddPrefs. It then flies Bomb to the target and either
 * damages or freezes enemy-tagged colliders within 0.3 units. It plays the blast, and finally puts
 * Bomb back. StartAllEnemies ends freezes through the shared thawsPending counter.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class MoveMap : MonoBehaviour
{
    public Camera cam;
    public Vector2 camPos;
    public Vector2 mousePos;
    public Vector2 newPos;
    public GameObject[] BackEdges;
    public GameObject[] CamEdges;
    public float offSet;
    public GameObject Bomb, BombRadius, BombAnimation;
    public AudioSource BombSound;
    public GameObject wayPoint;
    public static bool isBombUsed;
    public static bool isFreezeUsed;
    public GameObject pricel;

    private Ray ray;
    // Thaws still to come; only the last one restores the enemies.
    private int thawsPending;
    private RaycastHit hit;

    void Start()
    {
        // isBombUsed and isFreezeUsed are static and outlive the scene, so Start resets them on
        // each load.
        offSet = 5.0f;
        isBombUsed = false;
        isFreezeUsed = false;
    }

    void Update()
    {
        if (!GameVars.isOver && !GameVars.PauseCheck && GameVars.mouseState == GameVars.MouseStates.Default)
        {
            // Input.mousePosition counts pixels up from the screen bottom, so presses in the
            // lowest 80 pixels never aim or drop.
            if (Input.mousePosition.y > 80f)
            {
                // GetMouseButton is true on every held frame, so the sight follows the pointer.
                // The else-if fires only on the release frame, which is when the drop happens.
                if (Menu.IsBombActive && Input.GetMouseButton(0))
                {
                    Vector3 _worldPos = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);

                    pricel.SetActive(true);
                    pricel.transform.position = _worldPos;
                }
                else if (Menu.IsBombActive && Input.GetMouseButtonUp(0))
                {
                    // определяем координаты точки, где был клик
                    ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);

                    // отправляем луч, если луч с чем-то соприкоснулся, то этот объект запишется в переменную "hit"
                    // "hit" может быть использован для получения детальной информации, такой как то, с каким объектом луч пересекся, координаты пересечения или поверхностная нормаль в точке соприкосновения
                    if (Physics.Raycast(ray, out hit))
                    {
                        // выводим в консоль имя объекта, с которым пересекся луч
                        print(hit.collider.name);
                    }

                    Vector3 worldPos = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
                    print(worldPos);

                    // BombRadius's position is the target that BombFly uses both as the flight
                    // destination and as the blast centre.
                    BombRadius.transform.position = worldPos;

                    Bomb.SetActive(true);
                    StartCoroutine(BombFly("bomb"));
                    pricel.SetActive(false);
                }
            }

            if (Input.mousePosition.y > 80f)
            {
                if (Menu.IsFreezeActive && Input.GetMouseButton(0))
                {
                    Vector3 _worldPos = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);

                    pricel.SetActive(true);
                    pricel.transform.position = _worldPos;
                }
                else if (Menu.IsFreezeActive && Input.GetMouseButtonUp(0))
                {
                    Vector3 worldPos = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
                    print(worldPos);

                    BombRadius.transform.position = worldPos;

                    Bomb.SetActive(true);
                    StartCoroutine(BombFly("freeze"));
                    pricel.SetActive(false);
                }
            }
        }
    }

    void OnClick()
    {
        // Clicking this object closes any open turret info window and clears
        // TurretMenu.clickCheck.
        if (TurretMenu.CurrentInfoWindow != null)
        {
            TurretMenu.clickCheck = false;
            Destroy(TurretMenu.CurrentInfoWindow);
        }
    }

    IEnumerator BombFly(string _type)
    {
        print(_type);

        if (_type == "bomb")
        {
            // Clearing the flag here ends aiming, so later presses show no sight and drop nothing
            // until the menu sets the flag again.
            Menu.IsBombActive = false;
            isBombUsed = true;
            Bomb.GetComponent<UISprite>().spriteName = "bomb";
            BombAnimation.GetComponent<UISprite>().spriteName = "bombAnim_1";
            // The blast frames are chosen by name prefix, so bomb and freeze share one
            // BombAnimation object. ResetToBeginning rewinds it before each reuse.
            BombAnimation.GetComponent<UISpriteAnimation>().namePrefix = "bombAnim_";
            BombAnimation.GetComponent<UISpriteAnimation>().ResetToBeginning();
            AddPrefs.DebetBoom(1);
        }
        if (_type == "freeze")
        {
            Menu.IsFreezeActive = false;
            isFreezeUsed = true;
            Bomb.GetComponent<UISprite>().spriteName = "freeze";
            BombAnimation.GetComponent<UISprite>().spriteName = "freezeAnim_1";
            BombAnimation.GetComponent<UISpriteAnimation>().namePrefix = "freezeAnim_";
            BombAnimation.GetComponent<UISpriteAnimation>().ResetToBeginning();
            AddPrefs.DebetFreeze(1);
        }
        
        
        float fltime = 0.3f;
        // The start position is saved so Bomb can be returned for the next throw once the blast
        // ends.
        Vector3 oldPos = Bomb.transform.localPosition;
        TweenPosition.Begin(Bomb, fltime, BombRadius.transform.localPosition);

        // The wait equals the flight time, so the hit test runs just as Bomb arrives.
        yield return new WaitForSeconds(fltime);

        // The 0.3 radius is in world units, the same space ScreenToWorldPoint gave the target in.
        Collider[] hitColliders = Physics.OverlapSphere(BombRadius.transform.position, 0.3f);

        // перебираем объекты, попавшие в радиус взрыва
        foreach (Collider col in hitColliders)
        {
            if (col.tag == "enemy")
            {
                if (_type == "freeze")
                {
                    // The frozen speed is 0 with a cyan tint; StartAllEnemies later restores
                    // BaseSpeed and white.
                    EnemyAI enm = col.GetComponent<EnemyAI>();
                    enm.CurrentSpeed = 0;
                    col.GetComponent<UISprite>().color = new Color(0, 1, 1, 1);
                    // One thaw starts per frozen enemy; after 4 s the last one still pending
                    // resets every enemy in GameVars.EnemyList, so a later freeze lasts its 4 s.
                    thawsPending++;
                    StartCoroutine(StartAllEnemies(BuyInfo.freezeTime));
                }
                else
                {
                    // Each enemy in range loses 500 HP, so one with 700 HP is left with 200.
                    col.GetComponent<EnemyHP>().curHP -= 500f;
                }
            }
        }

        Bomb.SetActive(false);

        BombRadius.SetActive(false);

        // The blast animation appears where Bomb landed and stays for one more fltime before it is
        // hidden.
        BombAnimation.transform.localPosition = BombRadius.transform.localPosition;
        BombAnimation.SetActive(true);
        BombAnimation.GetComponent<UISpriteAnimation>().Play();
        BombSound.volume = SoundMusic.soundVolume;
        BombSound.Play();

        yield return new WaitForSeconds(fltime);
        BombAnimation.SetActive(false);
        Bomb.transform.localPosition = oldPos;
    }

    IEnumerator StartAllEnemies(float time)
    {
        yield return new WaitForSeconds(time);
        // Example: 3 enemies frozen at 0 s and 2 more at 2 s give 5 pending thaws. The three thaws
        // at 4 s bring the count to 2, and the last at 6 s reaches 0 and restores all enemies.
        if (--thawsPending > 0)
            yield break;
        foreach (GameObject enemy in GameVars.EnemyList)
        {
            EnemyAI enm = enemy.GetComponent<EnemyAI>();
            enm.CurrentSpeed = enm.BaseSpeed;
            enemy.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
        }
    }
}
