using Xunit;

public class StartTests
{
	[Fact]
	public void FirstUseStartsTheModule()
	{
		Assert.Equal(1, Module1.initialized);
		Assert.Equal(1, Module1.aob);
		Assert.True(Module1.isDefaultDomain);
		Assert.True(Module1.GetInitializedFlag());
		Assert.Equal(__enative_startup_state.__initialized, Module1.__native_startup_state);
		unsafe
		{
			Assert.True(Module1.aoq != null);
			Assert.True(Module1.__onexitbegin_app_domain != null);
		}
	}
}
