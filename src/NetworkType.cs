/// <summary>
/// Two values choosing between the client and the server role.
/// </summary>
public enum NetworkType
{
    Client,
    Server
}
