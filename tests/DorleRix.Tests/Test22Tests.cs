/*
 * Runs the self tests of Test22: a bool and a string come straight back, a stored callback is
 * called with its stored arguments, and an event with stored arguments is raised from another
 * thread.
 */
using System.Threading;
using Xunit;

namespace DorleRix.Tests
{
    public class Test22Tests
    {
        [Fact]
        public void SelfTestsEchoCallBackAndRaiseTheEventFromAThread()
        {
            ITest22 test = new Test22();
            Assert.False(test.Test2(false));
            Assert.Equal("echo", test.Test3("echo"));

            string arg1 = null;
            uint arg2 = 0;
            test.Test4_SetCallback((a, b) => { arg1 = a; arg2 = b; }, "callback", 42);
            test.Test4_TestCallback();
            Assert.Equal("callback", arg1);
            Assert.Equal(42u, arg2);

            string raised = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            ((Test22)test).HandleTestEvent += (line, text, en) => { raised = line + " " + text + " " + en; done.Set(); };
            test.Test5_EventArgs(3, "event", TestEnum.Three);
            test.Test5_RunThreadEvent();
            Assert.True(done.Wait(5000));
            Assert.Equal("3 event Three", raised);
        }
    }
}
