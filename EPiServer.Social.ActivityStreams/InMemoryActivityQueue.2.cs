/*
 * Holds activities in an unbounded in-process BlockingCollection and processes them on background
 * tasks. The collection is stored in AppDomain data under a fixed key, so every instance in the
 * same AppDomain shares one queue. Enqueue adds an item and logs it. Start launches one consumer
 * per processor, and each consumer takes items until cancellation or completion and passes them to
 * the receiver. Each item's handling time is measured, and slow items and long queues are logged
 * as warnings.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.Common;

namespace EPiServer.Social.ActivityStreams
{
    public class InMemoryActivityQueue : IActivityQueue, IDisposable
    {
        private readonly AppDomain domain;
        /// <summary>
        /// Set once by InitializeQueue from the constructor; it refers to the shared AppDomain
        /// collection, not one owned by this instance.
        /// </summary>
        private BlockingCollection<Composite<Core.Activity, object>> queue;
        private readonly IActivityQueueReceiver activityQueueReceiver;

        /// <summary>
        /// Static so that every instance goes through the same lock when getting or creating the
        /// shared queue.
        /// </summary>
        static readonly object queueLock = new object();
        static readonly string queueUri = "episerver:activitystreams:activity:queue";
        private bool disposed;
        private readonly ISocialLogger logger;
        /// <summary>
        /// These thresholds only change the log level; nothing is rejected or throttled. A count of
        /// 1001 after an add logs a warning.
        /// </summary>
        const int countWarnThreshold = 1000;
        const int durationWarnThresholdMS = 500;

        public InMemoryActivityQueue(IActivityQueueReceiver activityHandler, ISocialLogger logger)
        {
            this.logger = logger;
            activityQueueReceiver = activityHandler;
            domain = AppDomain.CurrentDomain;
            InitializeQueue();
        }

        /// <summary>
        /// Queue should be started as a background task.
        /// Because no awaits in the message handling loop, calling this method will start the queue and return.
        /// </summary>
        public void Start(CancellationToken cancellationToken)
        {
            logger.Information("starting activity queue: {0}", queueUri);
            var token = cancellationToken;
            // With 8 processors, 8 consumer tasks compete for items from the same queue, so items
            // may be handled at the same time and finish out of order.
            for (var i = 0; i < Environment.ProcessorCount; i++)
            {
                Task.Factory.StartNew(() => this.DequeueMessage(ref token));
            }
            logger.Information("started activity queue: {0}", queueUri);
        }

        public void Enqueue(Common.Composite<Core.Activity, object> compositeActivity)
        {
            // Add does not block on an unbounded collection; items added before Start wait until
            // the consumers run.
            queue.Add(compositeActivity);
            logger.Debug("enqueued activity date: {0} payload: {1} actor: {2} target: {3} target type: {4} queue: {5} count: {6}", compositeActivity.Data.Created, compositeActivity.Extension.GetType().FullName, compositeActivity.Data.Actor, compositeActivity.Data.Target, compositeActivity.Data.Target.GetType().FullName, queueUri, queue.Count);
            if (queue.Count > countWarnThreshold)
            {
                logger.Warning("queue {0} item count {1} exceeded threshold {2} ", queueUri, queue.Count, countWarnThreshold);
            }
        }

        public void Dispose()
        {
            // Only records disposal; the shared queue and the consumer tasks keep running.
            if (disposed) return;
            //
            // nothing to dispose
            //
            disposed = true;
        }

        void InitializeQueue()
        {
            // Getting or creating under the static lock makes two instances built at the same time
            // end up with the same collection.
            lock (queueLock) { queue = GetQueue() ?? CreateQueue(); }
        }

        BlockingCollection<Composite<Core.Activity, object>> GetQueue()
        {
            // Returns null when nothing is stored under the key, and the cast throws if an object
            // of another type is stored there.
            return (BlockingCollection<Composite<Core.Activity, object>>)domain.GetData(queueUri);
        }

        BlockingCollection<Composite<Core.Activity, object>> CreateQueue()
        {
            var queue = new BlockingCollection<Composite<Core.Activity, object>>();
            domain.SetData(queueUri, queue);
            return queue;
        }

        private void DequeueMessage(ref CancellationToken token)
        {
            logger.Information("starting message handling for queue: {0}", queueUri);
            var sw = new Stopwatch();
            // GetConsumingEnumerable blocks while the queue is empty; cancelling the token throws
            // OperationCanceledException out of the loop, so the exit log below runs only if
            // adding is completed and the queue drains.
            foreach (var compositeActivity in queue.GetConsumingEnumerable(token))
            {
                logger.Debug("processing activity date: {0} payload: {1} queue: {2}", compositeActivity.Data.Created, compositeActivity.Extension.GetType().FullName, queueUri);
                // The stopwatch is reset after each item on both paths, so ElapsedMilliseconds
                // covers just one Handle call.
                sw.Start();
                try
                {
                    activityQueueReceiver.Handle(compositeActivity);
                    sw.Stop();
                    var message = string.Format("processed activity date: {0} duration: {1} payload: {2} actor: {3} target: {4} target type: {5} queue: {6} count: {7}", compositeActivity.Data.Created, sw.ElapsedMilliseconds, compositeActivity.Extension.GetType().FullName, compositeActivity.Data.Actor, compositeActivity.Data.Target, compositeActivity.Data.Target.GetType().FullName, queueUri, queue.Count);
                    // Example: a dispatch that takes 620 ms is over 500, so the same message is
                    // logged as a warning instead of at debug level.
                    if (sw.ElapsedMilliseconds > durationWarnThresholdMS)
                    {
                        logger.Warning(message);
                    }
                    else
                    {
                        logger.Debug(message);
                    }
                    sw.Reset();
                }
                catch (Exception e)
                {
                    sw.Stop();
                    logger.Error("error processing activity date: {0} payload: {1} actor: {2} target: {3} target type: {4} duration: {5} \nqueue: {6} count: {7} \nexception: \n{8}\n{9}\n{10}\n{11}", compositeActivity.Data.Created, compositeActivity.Extension.GetType().FullName, compositeActivity.Data.Actor, compositeActivity.Data.Target, compositeActivity.Data.Target.GetType().FullName, sw.ElapsedMilliseconds, queueUri, queue.Count, e.Data, e.Message, e.InnerException, e.StackTrace);
                    sw.Reset();
                }
            }
            logger.Information("exiting message handling for queue: {0} count: {1}", queueUri, queue.Count);
        }
    }
}
