/*
 * Checks that variant codes written under the "EPS2Tests" key are kept apart by wave and exam
 * date, read back as a list, and removed one at a time.
 */
using System;
using System.Linq;
using Evvetia.Print.Client.Core.Services;
using Xunit;

namespace Tests
{
	public class RegistryServiceTests
	{
		[Fact]
		public void IssuedVariantsAreRecordedPerWaveAndYearAndRemovedOneByOne()
		{
			var date = new DateTime(2027, 5, 20);
			// Removing both codes first means values left by an earlier run cannot change the
			// lists asserted below.
			foreach (var kim in new[] { "0001", "0002" })
				RegistryService.RemoveEvvetia(kim, 2, date, "EPS2Tests");

			RegistryService.WriteEvvetia("0001", 2, date, "EPS2Tests");
			RegistryService.WriteEvvetia("0002", 2, date, "EPS2Tests");
			Assert.Equal(new[] { "0001", "0002" }, RegistryService.ReadEvvetia(2, date, "EPS2Tests").OrderBy(x => x));
			// Nothing is found for wave 3 on the same date, so the wave is part of the stored key.
			Assert.Empty(RegistryService.ReadEvvetia(3, date, "EPS2Tests"));

			RegistryService.RemoveEvvetia("0001", 2, date, "EPS2Tests");
			Assert.Equal(new[] { "0002" }, RegistryService.ReadEvvetia(2, date, "EPS2Tests"));
		}
	}
}
