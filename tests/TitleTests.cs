using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class TitleTests
{
  [Fact]
  public void FirstFrameDrawsTheTitleButtons ()
  {
    Driver.Reset ();
    new GameObject ("GM").AddComponent<GM> ();
    Driver.Frame ();
    Assert.Equal (new[] { "Start Game", "About", "Toggle Music", "Quit" },
      Driver.Drawn.Where (d => d.Kind == "Button").Select (d => d.Text));
  }
}
