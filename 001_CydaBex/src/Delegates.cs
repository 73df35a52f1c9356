namespace CydaBex
{
    /// <summary>A step of a form or user control is done (password changed, code sent, account added ...).</summary>
    public delegate void CallBackDelegate();

    /// <summary>Marshals a bool setter of FormMain (status buttons, net status) to the UI thread.</summary>
    public delegate void LoginDelegate(bool visible);

    /// <summary>Marshals FormMain.AssetChanged to the UI thread.</summary>
    public delegate void AssetChangedDelegate(string symbol);

    /// <summary>The deposit step that the user moves on to.</summary>
    public delegate void DepositStepDelegate(int step);
}
