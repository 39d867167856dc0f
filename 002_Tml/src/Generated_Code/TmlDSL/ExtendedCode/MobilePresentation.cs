/*
 * MobilePresentation is a PresentationBase element with no properties or behavior of its own, only
 * its store class id and the two standard constructors.
 */
using System;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Microsoft.VisualStudio.Modeling.Design;

namespace Caldetix.Studio.Tml
{
    [DisplayNameResource("Caldetix.Studio.Tml.MobilePresentation.DisplayName", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
    [DomainObjectId("0a33aba0-1eed-41f9-b655-e0af590ea200")]
    [DescriptionResource("Caldetix.Studio.Tml.MobilePresentation.Description", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
    [CLSCompliant(true)]
    public class MobilePresentation : PresentationBase
    {
        /// <summary>
        /// Must match the DomainObjectId attribute on the class.
        /// </summary>
        public static readonly Guid DomainClassId = new Guid("0a33aba0-1eed-41f9-b655-e0af590ea200");

        /// <summary>
        /// Uses the store's default partition and forwards the property assignments to the
        /// partition constructor.
        /// </summary>
        public MobilePresentation(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartition : null, propertyAssignments)
        {
        }

        public MobilePresentation(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }
}
