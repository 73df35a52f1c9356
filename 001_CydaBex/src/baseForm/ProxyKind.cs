namespace CydaBex.baseForm
{
    /// <summary>Kind of proxy in ConstUser.ProxyK; the REST calls apply HTTP only.</summary>
    public enum ProxyKind
    {
        HTTP,
        SOCK4,
        SOCK5
    }
}
