/*
 * Checks the Utils text formatters and Param2Point's distance and signed angle on the XZ plane
 * against worked values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UtilsTests
{
	[Fact]
	public void FormatsNumbersSecondsAndPlaces()
	{
		Assert.Equal("12 345", Utils.FormatSpaceNumber(12345));
		Assert.Equal("950", Utils.FormatSpaceNumber(950));
		Assert.Equal("1:05", Utils.FormatSeconds(65.4f));
		// Negative seconds clamp to 0:00, and 65.4 s drops its fraction to give 1:05.
		Assert.Equal("0:00", Utils.FormatSeconds(-3f));
		Assert.Equal(new[] { "1st", "2nd", "3rd", "4th", "11th", "12th", "13th", "21st", "22nd" },
			new[] { 1, 2, 3, 4, 11, 12, 13, 21, 22 }.Select(Utils.NbToPos).ToArray());
	}

	[Fact]
	public void SignedAngleOnEachSideAndDistanceOnXZ()
	{
		var p = new Param2Point();
		// Height is ignored: dx 3 and dz 4 give a distance of 5, and the angle from +z is
		// atan(3/4) ≈ 36.87 degrees.
		p.calculParam(new Vector3(1, 5, 1), new Vector3(4, -20, 5), 0f);
		Assert.Equal(5f, p.distanceXZ, 3);
		Assert.Equal(36.87f, p.angleXZ, 1);
		p.calculParam(Vector3.zero, new Vector3(-1, 0, 0), 0f);
		Assert.Equal(-90f, p.angleXZ, 3);
		// The third argument is the heading. -z lies 180 degrees from +z, and minus 90 gives 90;
		// +z against a heading of 350 gives -350, which wraps to 10.
		p.calculParam(Vector3.zero, new Vector3(0, 0, -1), 90f);
		Assert.Equal(90f, p.angleXZ, 3);
		p.calculParam(Vector3.zero, new Vector3(0, 0, 1), 350f);
		Assert.Equal(10f, p.angleXZ, 3);
	}
}
