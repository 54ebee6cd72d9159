namespace AlarmPanel
{
  /// <summary>
  /// Represents the method that handles the notification that playback has finished.
  /// </summary>
  /// <param name="sender">The event source.</param>
  /// <param name="e">An object that contains the event data.</param>
  public delegate void PlayFinishedHandler(object sender, PlayFinishedEventArgs e);

}
