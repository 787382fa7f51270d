using System.Collections.Generic;
using System.Threading;
using Torritix.WarrantyInfo.com.torritix.xserv;
using Xunit;

namespace Torritix.WarrantyInfo.Tests
{
    /// <summary>019's producer/consumer pair (WarrantyMultiThreadedClient.cs) passing three assets.</summary>
    public class WarrantyMultiThreadedClientTests
    {
        readonly Queue<Asset> _queue = new Queue<Asset>();
        readonly SyncEvents _events = new SyncEvents();
        readonly Asset[] _assets =
        {
            new Asset { AssetHeaderData = new AssetHeaderData { ServiceTag = "7QK2M3J" } },
            new Asset { AssetHeaderData = new AssetHeaderData { ServiceTag = "9XW4B1K" } },
            new Asset { AssetHeaderData = new AssetHeaderData { ServiceTag = "4HN8C2L" } },
        };

        [Fact]
        public void TheWriterQueuesEachAssetOnceAndEnds()
        {
            Thread writer = new Thread(new WriteSVCTagsToQueue(_queue, _events, _assets).ThreadRun);
            writer.Start();
            bool ended = writer.Join(2000);
            _events.ExitThreadEvent.Set();
            writer.Join();

            Assert.True(ended);
            Assert.Equal(_assets, _queue.ToArray());
        }
    }
}
