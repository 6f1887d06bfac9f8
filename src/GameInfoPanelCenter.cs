/*
 * Points at pursuers: the panel keeps one indicator child per enemy, and each frame it places each
 * indicator on the edge of a rectangle around the screen centre, in that enemy's direction. An
 * indicator hides while the character can see the enemy nearby, shrinks as the enemy gets farther
 * away, and switches sprite while the enemy rushes.
 */
using UnityEngine;

public class GameInfoPanelCenter : UIBasePanel
{
    private const float VISIBLE_DISTANCE = 10f;

    private const float CLOSE_DISTANCE = 0.5f;

    /// <summary>
    /// mIndicatorRectWidth and mIndicatorRectHeight are the distances from the centre to the side
    /// edges and to the top and bottom edges that the indicators ride on.
    /// </summary>
    private float mIndicatorRectWidth;

    private float mIndicatorRectHeight;

    private float mSeparateAngle;

    void Awake()
    {
        if ((float)Screen.height / Screen.width > 1.5f)
        {
            mIndicatorRectWidth = 140;
            mIndicatorRectHeight = 150;
        }
        else
        {
            mIndicatorRectWidth = 140;
            mIndicatorRectHeight = 110;
        }

        float hypotenuse = Mathf.Sqrt(Mathf.Pow(mIndicatorRectWidth, 2) + Mathf.Pow(mIndicatorRectHeight, 2));
        float sin = mIndicatorRectWidth / hypotenuse;
        // Angle from vertical to the rectangle's corner: about 51.8 degrees for 140 by 110, and
        // about 43.0 for 140 by 150.
        mSeparateAngle = Mathf.Asin(sin) * Mathf.Rad2Deg;
    }

    void Update()
    {
        RefreshEnemyIndicators();
    }

    private void RefreshEnemyIndicators()
    {
        GameObject indicatorObj = null;
        Vector3 objPos = Vector3.zero;
        // The pool only grows: indicators are instantiated until there is one child per enemy, and
        // surplus children are disabled below rather than destroyed.
        while (transform.childCount < GameManager.Instance.EnemyManager.Enemies.Count)
        {
            indicatorObj = Instantiate(Resources.Load("Prefabs/UI/EnemyIndicator")) as GameObject;
            objPos = indicatorObj.transform.localPosition;
            indicatorObj.transform.parent = this.transform;
            indicatorObj.transform.localPosition = objPos;
            indicatorObj.transform.localScale = Vector3.one;
        }

        // Update position and visibility of indicator
        Transform indicator = null;
        Enemy enemy = null;
        for (int i = 0; i < transform.childCount; i++)
        {
            indicator = transform.GetChild(i);
            if (i >= GameManager.Instance.EnemyManager.Enemies.Count)
            {
                indicator.gameObject.SetActive(false);
                continue;
            }
            indicator.gameObject.SetActive(true);
            enemy = GameManager.Instance.EnemyManager.Enemies[i];
            UpdateIndicatorPosition(enemy, indicator);
        }
    }

    private void UpdateIndicatorPosition(Enemy enemy, Transform indicator)
    {
        float angle = GameManager.Instance.Character.CalculateAngleWithEnemy(enemy);
        enemy.DistanceToPlayer = Vector3.Distance(GameManager.Instance.Character.transform.localPosition, enemy.transform.localPosition);

        // The indicator hides only if the character can see the enemy and the enemy is either
        // within CLOSE_DISTANCE, or within 27.5 degrees of straight ahead and VISIBLE_DISTANCE.
        if (enemy.DistanceToPlayer <= CLOSE_DISTANCE ||
            (Mathf.Min(angle, 360 - angle) <= 27.5f && enemy.DistanceToPlayer <= VISIBLE_DISTANCE))
        {
            if (GameManager.Instance.Character.IsEnemyVisible(enemy))
            {
                indicator.gameObject.SetActive(false);
                return;
            }
        }
        indicator.gameObject.SetActive(true);

        // Scale goes from 1.2 at distance 0 down to 0.5 at VISIBLE_DISTANCE or beyond; at 5 units
        // it is 0.85.
        float scale = Mathf.Lerp(1.2f, 0.5f, Mathf.Min(enemy.DistanceToPlayer, VISIBLE_DISTANCE) / VISIBLE_DISTANCE);
        indicator.GetChild(0).localScale = new Vector3(scale, scale, scale);

        // Position of indicator
        Vector3 eulerAngles = indicator.localEulerAngles;
        eulerAngles.z = 360 - angle;
        indicator.localEulerAngles = eulerAngles;
        int quadrant = (int)((angle + 360) % 360 / 90) + 1;
        float mod = angle % 90;
        float radius = 0;
        float sin = 0;
        // In quadrants 1 and 3, mod is measured from vertical. For example, angle 30 on the 140 by
        // 110 rectangle hits the top edge at 110 / sin 60 ≈ 127. Angle 70 is past 51.8, so it hits
        // the side at 140 / sin 70 ≈ 149.
        if (quadrant == 1 || quadrant == 3)
        {
            if (mod <= mSeparateAngle)
            {
                sin = Mathf.Sin((90 - mod) * Mathf.Deg2Rad);
                radius = mIndicatorRectHeight / sin;
            }
            else
            {
                sin = Mathf.Sin(mod * Mathf.Deg2Rad);
                radius = mIndicatorRectWidth / sin;
            }
        }
        else
        {
            // In quadrants 2 and 4, mod is measured from horizontal, so the test uses the
            // complementary angle. For example, angle 120 gives mod 30, which is within 38.2, so
            // the radius is 140 / sin 60 ≈ 162 on the side edge.
            if (mod <= 90 - mSeparateAngle)
            {
                sin = Mathf.Sin((90 - mod) * Mathf.Deg2Rad);
                radius = mIndicatorRectWidth / sin;
            }
            else
            {
                sin = Mathf.Sin(mod * Mathf.Deg2Rad);
                radius = mIndicatorRectHeight / sin;
            }
        }

        // Set child's rotation to point at enemy
        Transform anchorChild = indicator.GetChild(0);
        // The child sits radius units up from the pivot, so the root's rotation of 360 - angle
        // swings it around the centre. The child's own z of angle cancels that turn.
        Vector3 localPos = anchorChild.localPosition;
        localPos.y = radius;
        anchorChild.localPosition = localPos;
        eulerAngles = anchorChild.localEulerAngles;
        eulerAngles.z = angle;
        anchorChild.localEulerAngles = eulerAngles;

        // Child grandchild is the pointer arrow
        indicator.GetChild(0).GetChild(0).GetComponent<UISprite>().spriteName = enemy.IsRushing ? "MIB" : "MIB01";
    }
}
