/*
 * Checks how the runtime exposes the launch request passed as its optional fourth constructor
 * argument: its parameters and its file stream. It also checks what the flags report when that
 * request is absent or holds no parameters.
 */
namespace belviVik.API.Tests
{
    using System;
    using System.IO;

    using Xunit;

    public class LaunchDataTests
    {
        [Fact]
        public void TheRuntimeReportsTheLaunchParametersAndFile()
        {
            var stream = new MemoryStream();
            var args = new MoNewInstanceRequestEventArgs(stream) { Parameters = new[] { "-open", "a.txt" } };
            var api = new MoRuntimeAPI(null, new TestDesktop(), Guid.NewGuid(), args);

            Assert.True(api.HasParameters);
            Assert.Equal(new[] { "-open", "a.txt" }, api.Parameters);
            Assert.True(api.HasFileData);
            // The runtime returns the launch stream as the same instance, not a copy.
            Assert.Same(stream, api.FileData);
        }

        [Fact]
        public void WithoutLaunchDataOrWithEmptyParametersThereIsNone()
        {
            var api = new MoRuntimeAPI(null, new TestDesktop(), Guid.NewGuid());
            var empty = new MoRuntimeAPI(null, new TestDesktop(), Guid.NewGuid(),
                                         new MoNewInstanceRequestEventArgs { Parameters = new string[0] });

            Assert.False(api.HasParameters);
            Assert.False(api.HasFileData);
            Assert.Null(api.FileData);
            // HasParameters is false for a zero-length parameter array, not only when there is no
            // launch request.
            Assert.False(empty.HasParameters);
        }
    }
}
