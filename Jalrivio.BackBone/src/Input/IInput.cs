/*
 * Declares an input module that saves and restores its state as name-value rows and is given a
 * TaskManager and a status callback when initialized. It also scans one task string for a source,
 * proposes data sources, and shuts down.
 */
using System.Collections.Specialized;
using Jalrivio.BackBone.Managers;

namespace Jalrivio.BackBone.Input
{
    public interface IInput
    {
        NameValueCollection[] GetInternalState();
        void Initalize(NameValueCollection[] internalState, TaskManager taskManager, UpdateStatus updateStatus);

        void UpdateTasks(DataSource[] dataSources);

        NameValueCollection[] Scan(string taskString, string sourceID, ObjectQueryLanguageInterpreter query);
        DataSource[] AutoConfiguration();

        void ShutDown();
        NameValueCollection GetSchema();
    }
}
