/// <summary>
/// A delegate that receives a SERVER_TYPE value and returns nothing.
/// </summary>
public delegate void ServerResponseDelegate(SERVER_TYPE serverType);
