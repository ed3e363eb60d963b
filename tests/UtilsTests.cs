using UnityEngine;
using Xunit;

public class UtilsTests
{
	[Fact]
	public void FormatsNumbersSecondsAndPlaces()
	{
		Assert.Equal("12 345", Utils.FormatSpaceNumber(12345));
		Assert.Equal("1st", Utils.NbToPos(1));
		Assert.Equal("2nd", Utils.NbToPos(2));
		Assert.Equal("3rd", Utils.NbToPos(3));
		Assert.Equal("4th", Utils.NbToPos(4));
	}
}
