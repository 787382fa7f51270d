using System;
using System.Collections.Generic;
using System.IO;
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

        [Fact]
        public void TheReaderWritesEveryAssetQueuedBeforeItWakes()
        {
            new WriteSVCTagsToQueue(_queue, _events, _assets).ThreadRun();
            // the work is queued, so exit is asked for before the reader runs
            _events.ExitThreadEvent.Set();
            TagWriter written = new TagWriter();
            // the reader logs under TEMP, which only the programs' runs (ProgramRun) are given
            Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());
            new ReadSVCTagsFromQueue(_queue, _events, written).ThreadRun();

            Assert.Equal(new[] { "7QK2M3J", "9XW4B1K", "4HN8C2L" }, written.Tags);
        }

        class TagWriter : IWarrantyInfoWriter
        {
            public readonly List<string> Tags = new List<string>();
            public bool WriteInfo(AssetHeaderData assetHeader, EntitlementData[] entitlements) { Tags.Add(assetHeader.ServiceTag); return true; }
            public bool Initialize(string fileName) { return true; }
            public string FileName { get { return ""; } }
            public bool Dispose() { return true; }
        }
    }
}
