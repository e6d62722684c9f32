using UnityEngine;
using Xunit;

// One class, so the tests run one at a time: the scripts and the engine share static state.
public class JobTests
{
	[Fact]
	public void J11_MenuSoldierTranslates ()
	{
		Assert.Equal (5f, new Scene (1).soldierAnim.GetFloat ("Translate"));
	}
}
