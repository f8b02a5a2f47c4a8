using UnityEngine;

/// <summary>
/// Turns mouse drags into world-space moves on a horizontal plane through this object. Each move is
/// sent to eventReceiver by SendMessage, and no receiver is required.
/// </summary>
public class PlaneDrag : MonoBehaviour
{

    // メッセージを送りたいゲームオブジェクト
    public GameObject eventReceiver;

    // イベント名
    public string startEventName = "PlaneDragStart";
    public string updateEventName = "PlaneDragUpdate";
    public string endEventName   = "PlaneDragEnd";

    // フィールド
    private Plane  plane;
    private Vector3 startPos;
    private Vector3 mousePos;
    private bool   dragging;

    /// <summary>
    /// Ends an active drag so the receiver still gets the end message when this is disabled
    /// mid-drag.
    /// </summary>
    void OnDisable()
    {
        if(dragging)
        {
            EndDrag();
        }
    }

    void Update()
    {
        if( Input.GetMouseButtonDown(0) )
        {
            StartDrag();
            mousePos = Input.mousePosition;
        }
        else if( Input.GetMouseButtonUp(0) )
        {
            if(dragging)
            {
                EndDrag();
            }
        }
        else
        {
            // Only sends an update when the pointer actually moved since the last frame.
            if(dragging && Input.mousePosition != mousePos)
            {
                UpdateDrag();
                mousePos = Input.mousePosition;
            }
        }
    }

    // ドラッグ中のヒット位置を計算する
    private Vector3 CalcHitPos()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float enter;
        plane.Raycast(ray, out enter);
        return ray.GetPoint(enter);
    }

    // ドラッグ開始
    private void StartDrag()
    {
        plane    = new Plane(Vector3.up, transform.position );
        startPos = CalcHitPos();

        if(eventReceiver != null) eventReceiver.SendMessage(startEventName, SendMessageOptions.DontRequireReceiver);
        dragging = true;
    }

    // ドラッグ中
    private void UpdateDrag()
    {
        Vector3 pos  = CalcHitPos();
        // This is the move since the previous update, not since the press, because startPos is
        // moved to the new hit point after each update.
        Vector3 move = pos - startPos;

        if(eventReceiver != null) eventReceiver.SendMessage(updateEventName, move, SendMessageOptions.DontRequireReceiver);
        startPos = CalcHitPos();
    }

    // ドラッグ終了
    private void EndDrag()
    {
        if(eventReceiver != null) eventReceiver.SendMessage(endEventName, SendMessageOptions.DontRequireReceiver);
        dragging = false;
    }
}
