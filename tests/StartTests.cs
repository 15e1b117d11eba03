/*
 * Checks the module's start, its exit lists, and the unload and load-failure paths. Tests that
 * tear the module down call Restart in finally, which resets state and reruns Initialize as the
 * static constructor does, and the counts checked afterwards depend on that rerun. DomainExitCount
 * decodes both ends of the domain exit list and gives its number of entries. The static order
 * string records which exit functions ran and in what order.
 */
using System;
using System.IO;
using Xunit;

public unsafe class StartTests
{
	static string order;

	static void First() { order += "1"; }

	static void Middle() { order += "2"; }

	static void Last() { order += "3"; }

	static void FailingExit() { throw new InvalidOperationException("exit failed"); }

	/// <summary>
	/// Starts the module again, as its static constructor does, after a test has run its exit.
	/// </summary>
	internal static void Restart()
	{
		Module1.ResetUninitialized();
		CrtImplementationDetails.LanguageSupport support;
		Module1.ConstructLanguageSupport(&support);
		try
		{
			Module1.Initialize(&support);
		}
		finally
		{
			Module1.DestroyLanguageSupport(&support);
		}
	}

	internal static long DomainExitCount()
	{
		// Both ends are stored encoded, so each is decoded before subtracting; the difference
		// counts pointer-sized entries.
		return (void**)Module1._decode_pointer(Module1.__onexitend_app_domain) - (void**)Module1._decode_pointer(Module1.__onexitbegin_app_domain);
	}

	[Fact]
	public void FirstUseStartsTheModule()
	{
		Assert.Equal(1, Module1.initialized);
		Assert.Equal(1, Module1.domainCount);
		Assert.True(Module1.isDefaultDomain);
		Assert.True(Module1.GetInitializedFlag());
		Assert.Equal(__enative_startup_state.__initialized, Module1.__native_startup_state);
		Assert.Equal(CrtImplementationDetails.Progress.State.Finished, Module1.perAppDomainState);
		Assert.True(Module1.__onexitbegin_m != null);
		Assert.True(Module1.__onexitbegin_app_domain != null);
	}

	[Fact]
	public void DomainUnloadRunsTheExitListsOnceAndClearsTheStart()
	{
		Assert.Equal(1, Module1.initialized);
		order = "";
		Module1._AtModuleExit_m(&First);
		try
		{
			Module1.DomainUnload(null, EventArgs.Empty);
			Module1.DomainUnload(null, EventArgs.Empty);
			// The second unload runs nothing more, so First ran once.
			Assert.Equal("1", order);
			Assert.Equal(0, Module1.domainCount);
			Assert.False(Module1.perProcessInitialized || Module1.nativeInitialized || Module1.ownsNativeStartup);
			Assert.Equal(__enative_startup_state.__uninitialized, Module1.__native_startup_state);
			Assert.True(Module1.__onexitbegin_m == null && Module1.__onexitbegin_app_domain == null);
			Assert.False(Module1.HasLockObject());
		}
		finally
		{
			Restart();
		}
		Assert.Equal(1, Module1.domainCount);
		Assert.True(Module1.perProcessInitialized && Module1.nativeInitialized && Module1.ownsNativeStartup);
		Assert.Equal(__enative_startup_state.__initialized, Module1.__native_startup_state);
		// One reference is taken by each of _initatexit_m and _initatexit_app_domain, and the two
		// exit callbacks give them back.
		Assert.Equal(2, Module1.lockCount);
	}

	[Fact]
	public void LoadErrorsKeepThePhaseMessageTheCauseAndTheCleanupFailure()
	{
		CrtImplementationDetails.LanguageSupport support;
		Module1.ConstructLanguageSupport(&support);
		try
		{
			// Sets the handle to the default-domain phase message, which the test reads back as
			// the expected load message.
			Module1.InitializeDefaultAppDomain(&support);
			string message = Module1.GetHandleTarget((StringHandle*)&support);
			Exception cause = new InvalidOperationException("cause");
			FileLoadException load = Assert.Throws<FileLoadException>(() => Module1.ThrowModuleLoadException(message, cause));
			Assert.Equal("The C++ module failed to load while attempting to initialize the default appdomain.\n", load.Message);
			Assert.Same(cause, load.InnerException);
			Assert.Null(Assert.Throws<FileLoadException>(() => Module1.ThrowModuleLoadException(message)).InnerException);

			Module1._AtModuleExit_m(&FailingExit);
			// The failing exit's exception is kept in Data["CleanupException"], while the load
			// error becomes the inner exception.
			FileLoadException cleanup = Assert.Throws<FileLoadException>(() => Module1.Cleanup(null, load));
			Assert.Same(load, cleanup.InnerException);
			Assert.Equal("exit failed", ((Exception)cleanup.Data["CleanupException"]).Message);
			Assert.Equal(0, Module1.domainCount);
			Assert.True(Module1.__onexitbegin_app_domain == null);
		}
		finally
		{
			Module1.DestroyLanguageSupport(&support);
			Restart();
		}
	}

	[Fact]
	public void ExitFunctionsRunNewestFirstOnceAndTheListGrows()
	{
		// Runs and re-creates the domain list, so it starts empty.
		Module1._app_exit_callback();
		Module1._initatexit_app_domain();
		order = "";
		Module1._AtModuleExit_m(&First);
		for (int i = 0; i < 32; i++)
		{
			Module1._AtModuleExit_m(&Middle);
		}
		Module1._AtModuleExit_m(&Last);
		// The list doubles each time it fills, and 34 entries are expected to leave 64 slots.
		Assert.Equal(64u, Module1.__exit_list_size_app_domain);
		Assert.Equal(34, DomainExitCount());
		Module1._app_exit_callback();
		// The second callback finds the list gone and runs nothing.
		Module1._app_exit_callback();
		// Newest first: Last, then the 32 Middle entries, then First.
		Assert.Equal("3" + new string('2', 32) + "1", order);
		// With no list left, appending returns non-zero.
		Assert.NotEqual(0, Module1._atexit_m_appdomain(&First));
		Module1._initatexit_app_domain();
		Assert.Equal(2, Module1.lockCount);
	}
}
