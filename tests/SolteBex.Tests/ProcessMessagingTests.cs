using SolteBex.Main;
using Xunit;

namespace SolteBex.Tests
{
    public class ProcessMessagingTests
    {
        [Fact]
        public void MyDataSetComesBackFromGet()
        {
            Assert.True(ProcessMessaging.SetShareMem(new MyData(4242)));
            Assert.Equal(4242, ProcessMessaging.GetShareMem().nValue);
        }
    }
}
