/*
 * Turns mouse or touch drags into shots. While the button is held, it measures the drag length
 * from the press point. When the pointer is right of the character, it also computes an angle and
 * a force and draws the predicted path. On release it hides the path and posts a shot event if the
 * gameplay controller armed the press. Drawing is suspended while popups show and resumes 0.2 s
 * after one hides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class PlayerInput
{
    [SerializeField] private DrawTrajectoryPath m_DrawTrajectoryPath;

    private Camera mMainCamera;
    private WaitForSeconds _wait = new WaitForSeconds(0.2f);

    public Vector2 vInputDown, vInputUp;
    public bool isTouching;

    public float fDistance;
    float fCurrentAngleOfShotting;

    public float fTouchingTime;

    /// <summary>
    /// Drag lengths are clamped to 0.2 to 7 world units before being turned into force.
    /// </summary>
    private float _maxDistance = 7;
    private float _maxForce = 22;
    private float _minForce = 5;

    bool bAllowDraw = true;

    public void Init()
    {
        mMainCamera = Camera.main;
        m_DrawTrajectoryPath.Init();
    }
    public void Update()
    {
        if (!bAllowDraw)
            return;

        if (Character.Instance.isDie)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            // Presses that did not land on the gameplay controller's collider are ignored.
            if (!MainCode_Gameplay.Instance.IsShotTouching)
            {
                return;
            }

            vInputDown = mMainCamera.ScreenToWorldPoint(Input.mousePosition);
            isTouching = true;
            fTouchingTime = 0;
            return;
        }

        if (Input.GetMouseButton(0))
        {
            if (!MainCode_Gameplay.Instance.IsShotTouching)
            {
                return;
            }

            vInputUp = mMainCamera.ScreenToWorldPoint(Input.mousePosition);

            fDistance = Vector2.Distance(vInputDown, vInputUp);

            fTouchingTime += Time.deltaTime;

            // Aiming works only to the right of the character. Vector2.Angle is unsigned, so the
            // angle is negated when the pointer is below the character.
            if (vInputUp.x > Character.Instance.CURRENT_POS.x) //chi ban phai
            {
                fCurrentAngleOfShotting = Vector2.Angle(GetShottingDirection(), Vector2.right);

                if (vInputUp.y < Character.Instance.CURRENT_POS.y)
                {
                    fCurrentAngleOfShotting = -fCurrentAngleOfShotting;
                }

                m_DrawTrajectoryPath.Draw(Character.Instance.m_tranAttackPoint.position, fCurrentAngleOfShotting, GetShottingForece());
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isTouching = false;
            m_DrawTrajectoryPath.HidePoint();

            // The path is hidden on every release, but a shot fires only when the press was armed.
            if (MainCode_Gameplay.Instance.IsShotTouching)
            {
                TheEventManager.PostGameEvent_OnPLayerShot();
                MainCode_Gameplay.Instance.IsShotTouching = false;
                fTouchingTime = 0;
            }
        }
    }

    IEnumerator IeAllowDraw()
    {
        yield return _wait;
        // If another popup showed during the wait, drawing stays off.
        if (TheUiManager.Instance.isShowing() == false)
        {
            bAllowDraw = true;
        }
    }

    public Vector2 GetShottingDirection()
    {
        return (vInputUp - Character.Instance.CURRENT_POS).normalized;
    }

    public float GetShottingForece()
    {
        // This clamps fDistance itself, so the field holds the clamped value afterwards.
        if (fDistance > _maxDistance)
            fDistance = _maxDistance;

        if (fDistance < 0.2f)
            fDistance = 0.2f;


        // Force = d * 22 / 5 + 5, so 7 gives 35.8 and 0.2 gives 5.88.
        return ((fDistance * _maxForce) / _minForce) + _minForce;
    }

    private void HandleHidePopup()
    {
        MainCode_Gameplay.Instance.StartCoroutine(IeAllowDraw());
    }

    private void HandleShowPopup()
    {
        bAllowDraw = false;
    }

    public void OnEnable()
    {
        TheEventManager.OnShowPopup += HandleShowPopup;
        TheEventManager.OnHidePopup += HandleHidePopup;
    }

    public void OnDisable()
    {
        TheEventManager.OnShowPopup -= HandleShowPopup;
        TheEventManager.OnHidePopup -= HandleHidePopup;
    }
}
