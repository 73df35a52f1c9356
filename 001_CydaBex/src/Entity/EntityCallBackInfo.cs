namespace CydaBex.Entity
{
    /// <summary>Outcome of a server call: success and the server's message.</summary>
    public class EntityCallBackInfo
    {
        public bool Success;
        public string Msg;
    }
}
