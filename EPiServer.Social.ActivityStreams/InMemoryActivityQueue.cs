/*
 * Holds posted activities in memory and processes them on background tasks. The backing
 * BlockingCollection is stored in the current AppDomain's data under a fixed key, so every
 * instance in the same AppDomain shares one collection. Enqueue adds items without blocking the
 * caller. Start launches one consumer task per processor. Each consumer takes items, hands them to
 * the receiver, times the handling, and logs slow runs and failures.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using EPiServer.Social.ActivityStreams.Core;
using EPiServer.Social.Common;
using Activity = EPiServer.Social.ActivityStreams.Core.Activity;

namespace EPiServer.Social.ActivityStreams
{
	/// <summary>
	/// Simple IActivity queue implementation using BlockingCollection.
	/// </summary>
	public class InMemoryActivityQueue : IActivityQueue, IDisposable
	{
		/// <summary>
		/// Static, so the lookup-or-create in InitializeQueue is serialised across all instances
		/// and two constructors cannot create separate collections.
		/// </summary>
		private static readonly object queueLock = new object();
		/// <summary>
		/// The AppDomain data key for the shared collection, also used in log lines.
		/// </summary>
		private static readonly string queueUri = "episerver:activitystreams:activity:queue";
		private AppDomain domain;
		private BlockingCollection<Composite<Activity, object>> queue;
		private IActivityQueueReceiver activityQueueReceiver;
		private bool disposed;
        private readonly ISocialLogger logger;
        /// <summary>
        /// Enqueue logs a warning when the count is above this value, for example at 1001 items.
        /// </summary>
        private const int countWarnThreshold = 1000;
        /// <summary>
        /// Handling that takes longer than this is logged as a warning, for example 620 ms.
        /// Handling that takes 500 ms or less is logged at debug level.
        /// </summary>
        private const int durationWarnThresholdMS = 500;

		/// <summary>
		/// Construct and initialize in memory activity queue.
		/// </summary>
		public InMemoryActivityQueue(IActivityQueueReceiver activityHandler, ISocialLogger logger)
		{
            this.logger = logger;
            this.activityQueueReceiver = activityHandler;

			domain = AppDomain.CurrentDomain;
			InitializeQueue();
		}

		/// <summary>
		/// Start the activity queue
		/// </summary>
		public void Start(CancellationToken cancellationToken)
		{
		    logger.Information("starting activity queue: {0}", queueUri);

			// Starts one consumer task per logical processor, for example 8 tasks with 8
			// processors. Start returns as soon as the tasks are scheduled.
			int processorCount = Environment.ProcessorCount;
			for (int i = 0; i < processorCount; i++)
				Task.Factory.StartNew(() => DequeueMessage(ref cancellationToken));

		    logger.Information("started activity queue: {0}", queueUri);
		}

		/// <summary>
		/// Adds a new message/item to the tail end of the queue.
		/// </summary>
		/// <param name="compositeActivity">The activity and its extension to enqueue.</param>
		public void Enqueue(Composite<Activity, object> compositeActivity)
		{

			// The collection is created without a bound, so Add does not block and the count can
			// keep growing. The threshold check below only logs.
			queue.Add(compositeActivity);

            logger.Debug("enqueued activity date: {0} payload: {1} actor: {2} target: {3} target type: {4} queue: {5} count: {6}",
                compositeActivity.Data.Created,
                compositeActivity.Extension.GetType().FullName,
                compositeActivity.Data.Actor,
                compositeActivity.Data.Target,
                compositeActivity.Data.Target.GetType().FullName,
                queueUri,
                queue.Count);

            // Warn if our queue count exceeds a threshold
            if (queue.Count > countWarnThreshold)
            {
                logger.Warning("queue {0} item count {1} exceeded threshold {2} ", queueUri, queue.Count, countWarnThreshold);
            }
		}

		public void Dispose()
		{
			if (disposed)
				return;

			disposed = true;
		}

		private void InitializeQueue()
		{
			lock (queueLock)
			{
				// Reuses a collection that another instance already stored in the AppDomain, and
				// creates and stores one only when none exists.
				queue = GetQueue() ?? CreateQueue();
			}
		}

		private BlockingCollection<Composite<Activity, object>> GetQueue()
		{
			// Returns null when nothing is stored under the key, which the GetQueue ?? CreateQueue
			// step relies on.
			return (BlockingCollection<Composite<Activity, object>>)domain.GetData(queueUri);
		}

		private BlockingCollection<Composite<Activity, object>> CreateQueue()
		{
			var messageQueue = new BlockingCollection<Composite<Activity, object>>();

			// Stored before returning so that later instances find it through GetQueue.
			domain.SetData(queueUri, messageQueue);
			return messageQueue;
		}

		/// <summary>
		/// Consume/handle all messages enqueued.
		/// </summary>
		private void DequeueMessage(ref CancellationToken token)
		{
		    logger.Information("starting message handling for queue: {0}", queueUri);

            // Each consumer has its own Stopwatch, so timings from parallel consumers do not mix.
            Stopwatch watch = new Stopwatch();

			// Blocks while the collection is empty, and each item is removed by exactly one of the
			// competing consumers. The loop ends normally only when adding is marked complete and
			// the collection is empty; a cancelled token ends it with an
			// OperationCanceledException instead.
			foreach (Composite<Activity, object> cActivity in queue.GetConsumingEnumerable(token))
			{
				logger.Debug("processing activity date: {0} payload: {1} queue: {2}", cActivity.Data.Created, cActivity.Extension.GetType().FullName, queueUri);
                
			    // start timer
                watch.Start();

				try
				{
					activityQueueReceiver.Handle(cActivity);
				    // end timer
                    watch.Stop();

                    string processedActivityEntry = string.Format("processed activity date: {0} duration: {1} payload: {2} actor: {3} target: {4} target type: {5} queue: {6} count: {7}",
                        cActivity.Data.Created,
                        watch.ElapsedMilliseconds,
                        cActivity.Extension.GetType().FullName,
                        cActivity.Data.Actor,
                        cActivity.Data.Target,
                        cActivity.Data.Target.GetType().FullName,
                        queueUri,
                        queue.Count);

				    // if processing duration exceeded a threshold, warn.
				    if (watch.ElapsedMilliseconds > durationWarnThresholdMS)
				    {
				        logger.Warning(processedActivityEntry);
				    } 
                    // otherwise debug.
				    else
				    {
				        logger.Debug(processedActivityEntry);
				    }

				    // Reset so the next item's duration starts from zero instead of adding to this
				    // one.
				    watch.Reset();
				}
				catch (Exception exception)
				{
				    // Exceptions from the receiver are caught and logged, so this consumer goes on
				    // taking items.
				    watch.Stop();

                    logger.Error("error processing activity date: {0} payload: {1} actor: {2} target: {3} target type: {4} duration: {5} \nqueue: {6} count: {7} \nexception: \n{8}\n{9}\n{10}\n{11}",
                        cActivity.Data.Created,
                        cActivity.Extension.GetType().FullName,
                        cActivity.Data.Actor,
                        cActivity.Data.Target,
                        cActivity.Data.Target.GetType().FullName,
				        watch.ElapsedMilliseconds,
                        queueUri,
                        queue.Count,
					    exception.Data,
                        exception.Message,
					    exception.InnerException,
					    exception.StackTrace
					    );

				    watch.Reset();
				}
			}

            logger.Information("exiting message handling for queue: {0} count: {1}", queueUri, queue.Count);
		}
	}
}
