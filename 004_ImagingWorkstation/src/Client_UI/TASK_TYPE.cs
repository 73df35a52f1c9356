namespace Client_UI
{
    // Command words of the device protocol: requests 0x100x, the device's answers 0x200x;
    // NEXT marks each image packet that follows a shoot answer.
    public enum TASK_TYPE
    {
        VERIFY_REQ = 0x1001,
        SHOOT_REQ = 0x1002,
        VERIFY_ACK = 0x2001,
        SHOOT_ACK = 0x2002,
        NEXT
    }
}
