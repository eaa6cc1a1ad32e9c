/// <summary>
/// CommunicationUtility.GetReceiverType 的返回值：收方是学生电脑时为 Student，其他收方为 0
/// </summary>
public enum CommunicationReceiveType
{
    Student = 3,
}
