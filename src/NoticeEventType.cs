/// <summary>
/// A notice, cast to its index in TextManager.noticeMsg.
/// </summary>
public enum NoticeEventType {
    Block_Collision = 11,
    OnWork_Guest = 16,
    Network_Fail = 19
}
