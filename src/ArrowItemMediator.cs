/*
 * Draws an on-screen arrow that points from the local player toward one other entity: an enemy
 * player, or a box when the entity is not a BattleEntity. The entity setter caches the entity's
 * move and attribute components and picks which icon and which arrow child is shown. Update then
 * projects a point near the player toward the target into UI space, clamps it to 350 units from
 * the player's screen position and rotates the active arrow to match. The indicator is hidden for
 * teammates, dead entities and distances outside the allowed range, and "mvp-change" events
 * between DoInit and DoStop switch the MVP icon.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;

public class ArrowItemMediator : BaseMediator
{

    /// <summary>
    /// Root of the visible indicator, switched on or off every frame in Update.
    /// </summary>
    public GameObject Transparent;
    public GameObject EnemyIcon;
    public GameObject BoxIcon;
    public GameObject MVPIcon;
    /// <summary>
    /// Only the arrow whose GameObject is active gets rotated in Update; the entity setter
    /// activates exactly one of this arrow and boxArrow.
    /// </summary>
    public RectTransform EnemyArrow;
    public RectTransform boxArrow;
    private RectTransform rectTransform;
    private BattleData battleData;

    private MoveComponent moveComponent;
    private CurrentAttributeComponent attributeComponent;
    /// <summary>
    /// Backing field for the entity property; null until the setter runs, so the component fields
    /// below stay null too.
    /// </summary>
    private BaseEntity _entity;
    public override IPromise DoInit()
    {
        rectTransform = gameObject.GetComponent<RectTransform>();
        // The entity setter and Update both read battleData, so the entity must be assigned only
        // after this runs.
        battleData = stageData as BattleData;
        // Unregistered with the same delegate in DoStop so the callback stops firing once the
        // mediator stops.
        battleData.entityComponent.regist("mvp-change", MVPChange);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        battleData.entityComponent.unregist("mvp-change", MVPChange);
        return base.DoStop();
    }

    private void MVPChange(object[] obj)
    {
        // For any battle type other than the enum's default value, the MVP icon is always off and
        // the enemy icon always on; only the default type asks the entity component about MVP
        // status.
        if (battleData.battleType != default(BattleType))
        {
            MVPIcon.SetActive(false);
            EnemyIcon.SetActive(true);
        }
        else
        {
            MVPIcon.SetActive(battleData.entityComponent.IsMVP(_entity as BattleEntity));
            EnemyIcon.SetActive(battleData.entityComponent.IsNotMVP(_entity as BattleEntity));
        }
    }

    void Update()
    {   
        // With no distances recorded yet, the whole frame is skipped and Transparent keeps
        // whatever state it last had.
        if(battleData.entityComponent.distances.Count <=0)
        {
            return;
        }
        // Components stay null until entity is set, and an entity lacking either one, or one that
        // is dead, falls to the else branch and is hidden.
        if (attributeComponent != null && attributeComponent.IsAlive == true && moveComponent != null)
        {
            var dis = battleData.entityComponent.GetDistance(entity, battleData.playerInfo);
            if (CampComponent.IsTeammate(entity, battleData.playerInfo) || isHide(dis))
            {
                Transparent.SetActive(false);
            }
            else
            {
                Transparent.SetActive(true);
                // A world point 5 units from the player along the direction to the entity, so the
                // projection stays near the player however far away the entity is; player at
                // (0,0,0) and entity at (30,0,40) give direction (0.6,0,0.8) and target (3,0,4).
                var target = (moveComponent.pos - battleData.playerInfo.GetComponent<MoveComponent>().pos).normalized * 5 + battleData.playerInfo.GetComponent<MoveComponent>().pos;

                Vector3 v1 = Camera.main.WorldToScreenPoint(target);
                Vector3 v2 = Camera.main.WorldToScreenPoint(battleData.playerInfo.GetComponent<MoveComponent>().pos);

                Vector2 pos1;
                // Both screen points are converted into the local space of the grandparent
                // RectTransform, so pos1 and pos2 share one coordinate frame; the null camera is
                // what Unity expects for a screen-space overlay canvas.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform.parent.parent.GetComponent<RectTransform>(), v1, null, out pos1);

                Vector2 pos2;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform.parent.parent.GetComponent<RectTransform>(), v2, null, out pos2);

                //固定长度 350
                float distance = Vector2.Distance(pos2, pos1);
                // Caps the arrow's offset from the player at 350 UI units: a 500-unit offset is
                // pulled back to 350 along the same direction, and shorter offsets are left as
                // they are.
                if (distance > 350)
                {
                    distance = 350;
                }
                pos1 = pos2 + (pos1 - pos2).normalized * distance;
                rectTransform.localPosition = new Vector3(pos1.x, pos1.y, 0);

                Quaternion findDirection = Quaternion.identity;
                // Rotation that turns straight up onto the player-to-arrow offset; its z angle
                // minus 90 degrees, with y zeroed, is what gets applied to the active arrow below.
                findDirection.SetFromToRotation(Vector3.up, pos1 - pos2);

                if (EnemyArrow.gameObject.activeSelf)
                {
                    EnemyArrow.eulerAngles = 
                        new Vector3(findDirection.eulerAngles.x, 0, findDirection.eulerAngles.z - 90);
                }
                if (boxArrow.gameObject.activeSelf)
                {
                    boxArrow.eulerAngles =
                        new Vector3(findDirection.eulerAngles.x, 0, findDirection.eulerAngles.z - 90);
                }
            }
        }
        else
        {
            // Dead entities, or entities without the needed components, get no indicator.
            Transparent.SetActive(false);
        }
    }

    /// <summary>
    /// 是否要隐藏
    /// </summary>
    /// <param name="distance"></param>
    private bool isHide(float distance)
    {
        // In boss battles a BattleEntity is hidden only when closer than 80, with no upper limit;
        // every other case is also hidden beyond 200, so at distance 250 an enemy shows in a boss
        // battle but is hidden otherwise.
        if(battleData.battleType == BattleType.Boss && _entity is BattleEntity)
        {
            return distance < 80;
        }
        return distance < 80 || distance > 200;
    }

    /// <summary>
    /// The setter configures the icons once per assignment: BattleEntity targets get the enemy
    /// arrow and MVP state, anything else is treated as a box with the box icon and arrow.
    /// </summary>
    public BaseEntity entity {
        set {
            _entity = value;
            attributeComponent = _entity.GetComponent<CurrentAttributeComponent>();
            moveComponent = _entity.GetComponent<MoveComponent>();

            if(_entity is BattleEntity)
            {
                MVPChange(null);
                BoxIcon.SetActive(false);
                EnemyArrow.gameObject.SetActive(true);
                boxArrow.gameObject.SetActive(false);

                // Reference comparison; only the battle's boss entity gets the replacement sprite
                // on its enemy icon.
                if (battleData.bossInfo == _entity)
                {
                    EnemyIcon.GetComponent<Image>().overrideSprite = app.assetSystem.LoadBattleSpriteAsset("BOSSzhishi");
                }
            }
            else
            {//宝箱
                MVPIcon.SetActive(false);
                EnemyIcon.SetActive(false);
                BoxIcon.SetActive(true);

                EnemyArrow.gameObject.SetActive(false);
                boxArrow.gameObject.SetActive(true);
            }
        }

        get
        {
            return _entity;
        }
    }
}
