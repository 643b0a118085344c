/*
 * Checks that the runtime forwards interop sends and activity questions to its desktop. It also
 * checks that copying a message keeps its sender, recipient and type while giving the copy its own
 * parameter list.
 */
namespace belviVik.API.Tests
{
    using System;

    using Interop;

    using Xunit;

    public class InteropTests
    {
        [Fact]
        public void TheRuntimeHandsMessagesAndQuestionsToTheDesktop()
        {
            var desktop = new TestDesktop { ActiveID = "notes" };
            var api = new MoRuntimeAPI(null, desktop, Guid.NewGuid());
            var message = new InteropMessage("paint", "notes", "open", new object[] { "a.txt", 3 });

            api.SendInteropMessage(message);

            // The runtime passes the same message object on, not an equal copy.
            Assert.Same(message, desktop.Sent);
            Assert.True(api.IsInteropProcessActive("notes"));
            Assert.False(api.IsInteropProcessActive("paint"));
        }

        [Fact]
        public void ACopiedMessageCarriesTheFieldsAndEachListIsNew()
        {
            var copy = new InteropMessage(new InteropMessage("paint", "notes", "open", new object[] { "a.txt", 3 }));

            Assert.Equal("paint", copy.MessageFrom);
            Assert.Equal("notes", copy.MessageTo);
            Assert.Equal("open", copy.MessageType);
            var list = copy.ToObjectList();
            // Clearing the returned list leaves the copy's parameters intact, so each ToObjectList
            // call hands out a separate list.
            list.Clear();
            Assert.Equal(new object[] { "a.txt", 3 }, copy.ToObjectList());
        }
    }
}
