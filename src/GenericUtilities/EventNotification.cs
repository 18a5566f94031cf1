namespace GenericUtilities
{
    /// <summary>
    /// Generic notification: a command name and its data, answered with a result.
    /// </summary>
    public delegate object EventNotification(object cmd, object data);
}
