/*
 * Sends a request to a queue and answers only after the send returns. The whole send, from opening
 * the queue to Send, sits in one try, so any failure is raised as ExecutorExecutionException
 * before anything reaches the generator. The caller's error path then writes the answer. A
 * successful send is answered with the generator's parameter section.
 */
using System;
using System.Messaging;
using MS.Services.Configuration;
using MS.Services.Configuration.Executors;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace MS.Services.Executors
{
    /// <summary>
    /// Sends the execution parameters, as a binary-formatted Hashtable labelled with the atom
    /// name, to a message queue, and answers with the parameters.
    /// </summary>
    [ConfigurationElementType(typeof(MSMQExecutorData))]
    public class MSMQExecutor : BaseExecutor
    {
        private MSMQExecutorData data;

        public MSMQExecutor(ExecutorData executorData)
        {
            data = executorData as MSMQExecutorData;
        }

        public override void Execute(AtomData atom, IBriteZaContext context, IGenerator generator)
        {
            try
            {
                // The queue is opened from the configured format name on each call and disposed
                // after the send.
                using (MessageQueue queue = new MessageQueue(data.FormatName))
                {
                    // The serialized body is the whole execution collection, so each value in it
                    // must be binary-serializable for the send to succeed.
                    Message message = new Message(context.Parameters.ExecutionCollection, new BinaryMessageFormatter());
                    message.Label = atom.Name;
                    message.Priority = data.Priority;
                    message.Recoverable = data.Recoverable;
                    message.UseJournalQueue = data.UseJournaling;
                    message.AcknowledgeType = data.AcknowledgeTypes;
                    // Timeout is in seconds; 0 leaves the queue's default.
                    if (data.Timeout > 0)
                        message.TimeToReachQueue = TimeSpan.FromSeconds(data.Timeout);
                    // A null or empty name leaves the message without that queue.
                    if (!String.IsNullOrEmpty(data.AdministrationQueue))
                        message.AdministrationQueue = new MessageQueue(data.AdministrationQueue);
                    if (!String.IsNullOrEmpty(data.ResponseQueue))
                        message.ResponseQueue = new MessageQueue(data.ResponseQueue);

                    queue.Send(message);
                }
            }
            catch (Exception ex)
            {
                throw new ExecutorExecutionException(atom.Name, ex);
            }

            generator.WriteHeader(true);
            try
            {
                generator.WriteParameters();
            }
            finally
            {
                // Runs even if WriteParameters throws, so the response element is always closed.
                generator.WriteFooter(true);
            }
        }
    }
}
