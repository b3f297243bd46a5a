using System;
using System.Data;
using System.IO;
using MS.Services.Configuration;
using MS.Services.Configuration.Executors;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Caching.Expirations;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace MS.Services.Executors
{
    /// <summary>
    /// Answers with the content of a file, whose name may hold {parameter} placeholders.
    /// </summary>
    [ConfigurationElementType(typeof(FileExecutorData))]
    public class FileExecutor : BaseExecutor
    {
        private string fileName;

        /// <summary>
        /// Writes the file as it is instead of as a one-cell DataSet.
        /// </summary>
        private bool writeRaw;

        /// <summary>
        /// Keeps the content in the cache until the file changes.
        /// </summary>
        private bool cacheFile;

        public FileExecutor(ExecutorData executorData)
        {
            FileExecutorData data = executorData as FileExecutorData;
            fileName = data.FileName;
            writeRaw = data.WriteRaw;
            cacheFile = data.CacheFile;
        }

        /// <summary>
        /// Reads the file, from the cache when CacheFile is set. A name resolved from request
        /// parameters must stay inside the folder of the configured name.
        /// </summary>
        private string GetFileContent(IBriteZaContext context)
        {
            string name = fileName.IndexOf('{') >= 0 ? Helper.ParseParameters(context, fileName) : fileName;

            if (!File.Exists(name))
                throw new FileExecutorException(name, "File does not exist.", null);

            if (!XMLExecutor.IsWithinTemplateFolder(fileName, name))
                throw new FileExecutorException(name, "File is outside the configured folder.", null);

            try
            {
                if (!cacheFile)
                    return File.ReadAllText(name);

                ICacheManager cache = CacheFactory.GetCacheManager(context.CacheName);
                string cacheKey = string.Format("FileExecutor:{0}", name);
                string content = cache[cacheKey] as string;
                if (content == null)
                {
                    content = File.ReadAllText(name);
                    cache.Add(cacheKey, content, CacheItemPriority.Normal, null, new FileDependency(name));
                }
                return content;
            }
            catch (Exception e)
            {
                throw new FileExecutorException(name, "Reading file.", e);
            }
        }

        public override void Execute(AtomData atom, IBriteZaContext context, IGenerator generator)
        {
            string content = GetFileContent(context);

            if (writeRaw)
            {
                generator.WriteRaw(content);
                return;
            }

            // The content becomes the single cell of column "File" in table "Table".
            DataSet results = new DataSet();
            DataTable table = results.Tables.Add("Table");
            table.Columns.Add("File");
            DataRow row = table.NewRow();
            row["File"] = content;
            table.Rows.Add(row);

            generator.WriteHeader(true);
            try
            {
                generator.WriteDetail(results);
                generator.WriteParameters();
            }
            catch (Exception e)
            {
                generator.WriteException(e);
            }
            finally
            {
                generator.WriteFooter(true);
            }
        }
    }
}
