using Xunit;

// The registration check stays in force: keys of the wrong length, prefix or checksum are refused.
public class RegistrationTest
{
	[Fact]
	public void CheckRegistrationKeyRefusesMalformedAndUncheckedKeys()
	{
		// Each of the three must be refused; one accepted fails the test.
		Assert.False(Globals.CheckRegistrationKey(string.Empty));
		Assert.False(Globals.CheckRegistrationKey("AB54-1234-5678-9012"));
		Assert.False(Globals.CheckRegistrationKey("KX54-0000-0099-0000"));
	}
}
