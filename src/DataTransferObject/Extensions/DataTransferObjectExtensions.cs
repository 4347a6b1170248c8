using System.Collections.Generic;
using System.Linq;
using Melmedex.Core.DataModel;
using Melmedex.Study.Addin.Core;
using Melmedex.Study.Addin.DataTransferObject.Tasks;
using Melmedex.Study.Common.ExtensionMethod;
using Melmedex.Study.Core;
using Melmedex.Study.Tasks;

namespace Melmedex.Study.Addin.DataTransferObject.Extensions
{
    /// <summary>
    /// Conversions between transfer objects and the objects of the current project. An id is the
    /// object's data identifier text in Base64.
    /// </summary>
    public static class DataTransferObjectExtensions
    {
        /// <summary>
        /// The reference of the object, or null when the project holds no such object.
        /// </summary>
        public static DataReference ToDomainObject(this AimObjectDTO aimObject)
        {
            return ToDataReference(aimObject.Id);
        }

        /// <summary>
        /// The reference of the task, or null when the project holds no such object.
        /// </summary>
        public static DataReference ToDomainObject(this TaskDTO task)
        {
            return ToDataReference(task.Id);
        }

        /// <summary>
        /// The reference of each object of the collection.
        /// </summary>
        public static IEnumerable<DataReference> ToDomainObject(this AimObjectCollectionDTO aimObjects)
        {
            return aimObjects.Select(aimObject => aimObject.ToDomainObject()).ToList();
        }

        /// <summary>
        /// The reference of the aggregate's first task.
        /// </summary>
        public static DataReference ToDomainObject(this AggregateTaskDTO aggregateTask)
        {
            return ToDataReference(aggregateTask.Ids.First());
        }

        /// <summary>
        /// The task that the Base64 id refers to, or null when it is no task.
        /// </summary>
        public static Task ToTaskDomainObject(this string id)
        {
            return ToDataReference(id)?.Bind<Task>();
        }

        /// <summary>
        /// The transfer object of the reference.
        /// </summary>
        public static AimObjectDTO ToTransferObject(this DataReference reference)
        {
            return new AimObjectDTO { Id = ToId(reference) };
        }

        /// <summary>
        /// The transfer object of the creation info.
        /// </summary>
        public static CreationInfoDTO ToTransferObject(this CreationInfo creationInfo)
        {
            return new CreationInfoDTO
            {
                TypeString = creationInfo.TypeString,
                DisplayText = creationInfo.DisplayText,
                ApplicableParents = creationInfo.ApplicableParents.Select(parent => parent.ToTransferObject()).ToList()
            };
        }

        /// <summary>
        /// The transfer objects of the creation infos.
        /// </summary>
        public static List<CreationInfoDTO> ToTransferObject(this List<CreationInfo> creationInfos)
        {
            return creationInfos.Select(creationInfo => creationInfo.ToTransferObject()).ToList();
        }

        /// <summary>
        /// The transfer objects of the creation infos, per category.
        /// </summary>
        public static IDictionary<string, List<CreationInfoDTO>> ToTransferObject(this IDictionary<string, List<CreationInfo>> creationInfos)
        {
            return creationInfos.ToDictionary(pair => pair.Key, pair => pair.Value.ToTransferObject());
        }

        /// <summary>
        /// The transfer object of the aggregate task.
        /// </summary>
        public static AggregateTaskDTO ToAggregateTaskDto(this AggregateTask aggregateTask)
        {
            return new AggregateTaskDTO { Ids = aggregateTask.Tasks.Select(task => ToId(task.GetDataReference())).ToList() };
        }

        private static string ToId(DataReference reference)
        {
            return reference.DataIdentifier.ToString().ToBase64String();
        }

        private static DataReference ToDataReference(string id)
        {
            var dataId = DataIdentifier.Parse(id.FromBase64String());
            return AimFrameworkContext.Instance.Context.Project.GetDataReference(dataId);
        }
    }
}
