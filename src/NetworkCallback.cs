using LitJson;

/// <summary>
/// Receives a server reply parsed as JSON, or null when the body isn't JSON.
/// </summary>
public delegate void NetworkCallback(JsonData result);
