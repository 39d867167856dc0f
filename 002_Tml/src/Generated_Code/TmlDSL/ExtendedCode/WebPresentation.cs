/*
 * WebPresentation is a PresentationBase element with no members beyond its store class id and the
 * two standard constructors.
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
    [DomainObjectId("9b7eddfd-6291-4674-886b-cc2d1356887a")]
    [CLSCompliant(true)]
    [DescriptionResource("Caldetix.Studio.Tml.WebPresentation.Description", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
    [DisplayNameResource("Caldetix.Studio.Tml.WebPresentation.DisplayName", typeof(TmlDomainModel), "Caldetix.Studio.Tml.GeneratedCode.DomainModelResx")]
    public class WebPresentation : PresentationBase
    {
        /// <summary>
        /// Must match the DomainObjectId attribute on the class.
        /// </summary>
        public static readonly Guid DomainClassId = new Guid("9b7eddfd-6291-4674-886b-cc2d1356887a");

        /// <summary>
        /// Uses the store's default partition and passes the property assignments on to the
        /// partition constructor.
        /// </summary>
        public WebPresentation(Store store, params PropertyAssignment[] propertyAssignments)
            : this(store != null ? store.DefaultPartition : null, propertyAssignments)
        {
        }

        public WebPresentation(Partition partition, params PropertyAssignment[] propertyAssignments)
            : base(partition, propertyAssignments)
        {
        }
    }
}
