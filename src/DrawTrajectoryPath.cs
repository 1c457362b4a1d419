/*
 * Shows a shot's predicted path as a row of marker objects. Init clones iTotalPoint markers from
 * the prefab and parks them at the hiding position, Draw moves each marker to a trajectory sample,
 * and HidePoint parks them again. Init must run before either of the other two methods.
 */
using UnityEngine;
using System;

[Serializable]
public class DrawTrajectoryPath
{
    public GameObject objprefabBall;
    public int iTotalPoint = 5;

    private TrajectoryPath m_trajectoryPath = new TrajectoryPath();
    private Transform[] LIST_BALL;

    private Vector2 _vBallPos;
    private Vector2 vHidePos = GameMath.HIDING_POS;

    public void Init()
    {
        LIST_BALL = new Transform[iTotalPoint];

        for (int i = 0; i < iTotalPoint; i++)
        {
            LIST_BALL[i] = GameObject.Instantiate<GameObject>(objprefabBall).transform;
        }

        HidePoint();
    }
    public void Draw(Vector2 _originalPos, float _orignalAngle, float _vectoryOriginal)
    {
        for (int i = 0; i < iTotalPoint; i++)
        {
            // Samples are 0.02 s apart with a 0.1 offset, so five points sit at times 0.002,
            // 0.022, 0.042, 0.062 and 0.082.
            float fTime = (i + 0.1f) * 0.02f;
            _vBallPos = m_trajectoryPath.GetTrajectoryPos(_originalPos, _orignalAngle, _vectoryOriginal, fTime);

            LIST_BALL[i].position = _vBallPos;
        }
    }

    public void HidePoint()
    {
        for (int i = 0; i < iTotalPoint; i++)
        {
            LIST_BALL[i].position = vHidePos;
        }
    }
}
