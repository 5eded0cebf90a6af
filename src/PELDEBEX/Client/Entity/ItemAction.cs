/*
 * Static command handlers for an entity list panel (ISinglePanel). Each handler reads the panel's
 * selected entities, its parent entity, the parent relation and the panel entity type at the
 * moment it is called. It then does one of three things: shows a modal dialog owned by
 * Global.Global.FrmMain, calls a data-access helper directly, or hands off to another module
 * through Actions.PerformAction with a module name, an action name, the main form and an args
 * object. Handlers that let the user work on several items (delete, letters, task templates) loop
 * over the selection themselves. They report failures per item with localized message boxes after
 * logging them, and do not rethrow.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Cache;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Accounting;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Calendar.Editor.EventArgs;
using PELDEBEX.Client.Framework.Comment.EventArgs;
using PELDEBEX.Client.Framework.Common;
using PELDEBEX.Client.Framework.Email.Editor.EventArgs;
using PELDEBEX.Client.Framework.Entity.EntityDetail.EventArgs;
using PELDEBEX.Client.Framework.Interface;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell.EventArgs;
using PELDEBEX.Client.Framework.Main.Shell.Types;
using PELDEBEX.Client.Framework.Map.EventArgs;
using PELDEBEX.Client.Framework.Opportunity.EventArgs;
using PELDEBEX.Client.Framework.Phone.LineManager.EventArgs;
using PELDEBEX.Client.Framework.Roster.EventArgs;
using PELDEBEX.Client.Framework.SMS;
using PELDEBEX.Client.Framework.Task;
using PELDEBEX.Client.Framework.Ticket.EventArgs;
using PELDEBEX.Client.Framework.Waybill;
using PELDEBEX.Client.Global;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.License;
using PELDEBEX.ServerCluster.Module;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Property;
using PELDEBEX.Utils.Common;
using PELDEBEX.Utils.Mail;
using LanguageService = PELDEBEX.Client.Language.LanguageService;
using PhoneNumber = PELDEBEX.ServerCluster.Property.PhoneNumber;

namespace PELDEBEX.Client.Entity      
{
    using Entity = PELDEBEX.ServerCluster.Object.Entity;
    using ClientEntity = PELDEBEX.Library.ClientLibrary.Entity;
    using EmailAddress = PELDEBEX.ServerCluster.Property.EmailAddress;
    using ClientEmailAddress = PELDEBEX.Library.ClientLibrary.EmailAddress;

    /// <summary>
    /// Holds no per-instance state; every member is static, so handlers can be called from any menu
    /// or toolbar that has a panel at hand.
    /// </summary>
    public class ItemAction
    {
        /// <summary>
        /// The logger's category is taken by reflection from the declaring type during static
        /// initialization; every catch block below logs through it before showing its message box.
        /// </summary>
        private static readonly ILogger Logger = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);
        
        /// <summary>
        /// 添加实体到项目
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="itemType"></param>
        public static void AddEntityToProject(ISinglePanel sender, EntityType itemType)
        {
            // Only the first selected item is used, and it is cast to ProjectItem, so this must be
            // called on a panel whose selection is a project; any other type fails at the cast.
            IList<IEntityItem> items = sender.SelectedEntities;
            if (items.Count == 0)
            {
                return;
            }
            // The member dialog is modal and owned by the main form; the using block disposes it
            // as soon as ShowDialog returns, whatever the result.
            using (FrmAddProjectMember m = new FrmAddProjectMember((ProjectItem)items[0], sender, itemType))
            {
                Library.FormLibrary.Common.CenterFormStartPosition(m, Global.Global.FrmMain);
                m.ShowDialog(Global.Global.FrmMain);
            }
        }

    #region Add Item

    public static void AddItem(ISinglePanel sender)
    {
      // The category panel is checked first, before ParentEntity is read. The new category's
      // parent is the first selected category, or the category root when nothing is selected,
      // always with a Belong relation.
      if (sender.PanelEntityType == EntityType.Category)
      {
        NewFormArgs newFormArgs = new NewFormArgs(EntityType.Category, Global.Global.LoginUserId, sender.SelectedEntities.Count == 0 ? CategoryDB.GetCategoryRoot() : (CategoryItem) sender.SelectedEntities[0], EntityRelationType.Belong);
        Actions.PerformAction("ItemNewForm", "NewForm", Global.Global.FrmMain, newFormArgs);
      }
      else if (sender.ParentEntity.EntityType == EntityType.Project && sender.ParentRelation == EntityRelationType.Relation)
      {
        // In a project's member list (a project parent linked by Relation), adding means attaching
        // existing companies or contacts of the panel's type to that project, not creating new
        // ones. Any non-category panel reaching this point must have a non-null ParentEntity,
        // because the condition above reads it.
        ProjectItem parentEntity = (ProjectItem) sender.ParentEntity;
        EntityType panelEntityType = sender.PanelEntityType;
        using (FrmAddProjectMember frmAddProjectMember = new FrmAddProjectMember(parentEntity, sender, panelEntityType))
        {
          Library.FormLibrary.Common.CenterFormStartPosition(frmAddProjectMember, Global.Global.FrmMain);
          frmAddProjectMember.ShowDialog(Global.Global.FrmMain);
        }
      }
      else if (sender.ParentEntity.IfSystem && sender.PanelEntityType == EntityType.Project && sender.ParentRelation == EntityRelationType.Relation)
      {
        // Project parents were already taken by the branch above, so this refusal only fires for a
        // non-project system parent listing related projects; the message names the parent and the
        // plural project name.
        PELDEBEXMessageBox.Show(LanguageService.GetString(LangKeys.CanNotAddItem, sender.ParentEntity.Name, ClientEntity.GetEntityName(EntityType.Project, true)), LanguageService.GetString(LangKeys.Error), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
      else
      {
        // Every remaining case opens a blank creation form for the panel's entity type, under the
        // panel's own parent and with the panel's own relation.
        NewFormArgs e = new NewFormArgs(sender.PanelEntityType, Global.Global.LoginUserId, sender.ParentEntity, sender.ParentRelation);
        Actions.PerformAction("ItemNewForm", "NewForm", Global.Global.FrmMain, e);
      }
    }

    /// <summary>
    /// 添加Item到指定集团下
    /// </summary>
    /// <param name="sender"></param>         
    /// <param name="type"></param>
    public static void AddItem(ISinglePanel sender, EntityType type)
    {
      // With nothing selected, the new item of the requested type is owned by the current user
      // rather than placed under any category.
      if (sender.SelectedEntities.Count == 0)
      {
        NewFormArgs e = new NewFormArgs(type, Global.Global.LoginUserId, UserDB.CurrentUser());
        Actions.PerformAction("ItemNewForm", "NewForm", Global.Global.FrmMain, e);
      }
      else
      {
        IEntityItem selectedEntity = sender.SelectedEntities[0];
        Guid rootCategoryId = CategoryDB.GetRootCategoryId();
        // The root category stands for no category at all, so selecting it on a category panel
        // behaves exactly like an empty selection.
        if (sender.PanelEntityType == EntityType.Category && selectedEntity.Id == rootCategoryId)
        {
          NewFormArgs newFormArgs = new NewFormArgs(type, Global.Global.LoginUserId, UserDB.CurrentUser());
          Actions.PerformAction("ItemNewForm", "NewForm", Global.Global.FrmMain, newFormArgs);
        }
        else if (sender.PanelEntityType == EntityType.Project && (type == EntityType.Company || type == EntityType.Contact))
        {
          // On a project panel, asking for a company or contact opens the member dialog for the
          // first selected project instead of a creation form.
          using (FrmAddProjectMember frmAddProjectMember = new FrmAddProjectMember((ProjectItem) selectedEntity, sender, type))
          {
            Library.FormLibrary.Common.CenterFormStartPosition(frmAddProjectMember, Global.Global.FrmMain);
            frmAddProjectMember.ShowDialog(Global.Global.FrmMain);
          }
        }
        else
        {
          // The first selected item becomes the parent. The relation is Relation only when
          // creating a Project from a Company or Contact panel: a Company panel asking for a
          // Project gives Relation, while a Category panel asking for a Contact gives Belong.
          NewFormArgs e = new NewFormArgs(type, Global.Global.LoginUserId, selectedEntity, type == EntityType.Project && (sender.PanelEntityType == EntityType.Company || sender.PanelEntityType == EntityType.Contact) ? EntityRelationType.Relation : EntityRelationType.Belong);
          Actions.PerformAction("ItemNewForm", "NewForm", Global.Global.FrmMain, e);
        }
      }
    }

    #endregion

    #region Edit Item

    public static void EditItem(ISinglePanel sender)
    {
      // One editor opens per selected item, each loaded from that item's Entity key; selecting
      // five rows opens five forms.
      foreach (IEntityItem selectedEntity in sender.SelectedEntities)
      {
        LoadFormArgs e = new LoadFormArgs(selectedEntity.Entity);
        Actions.PerformAction("ItemNewForm", "LoadForm", Global.Global.FrmMain, e);
      }
    }

    #endregion
    #region Delete Item

    /// <summary>
    /// 从项目删除绑定项（联系人或公司）
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="isDeleteEvenCategory"></param>
    public static void DeleteItem(ISinglePanel sender, bool isDeleteEvenCategory = false)
    {
      // res and ifAskTwice persist across loop iterations. Once the dialog sets ifAskTwice through
      // its ref argument, no further dialog is shown, the stored res is reused, and a stored
      // answer other than Yes ends the whole method.
      DialogResult res = DialogResult.No;
      bool ifAskTwice = false;

      // Relation panels list the projects linked to a company or contact, or the members of a
      // project; removing here only unlinks a participant and never deletes the entity itself.
      if (sender.ParentRelation == EntityRelationType.Relation) // 从项目中移除
      {
        // num is decremented before the dialog is shown, so the dialog receives the number of
        // items still left after the current one: three selected items give 2, 1 and then 0.
        int num = sender.SelectedEntities.Count;
        // 要求是一个是联系人或公司，一个是项目
        foreach (IEntityItem entity in sender.SelectedEntities)
        {
          num--;
          IEntityItem projectEntity;
          IEntityItem contactEntity;
          // The pair is oriented by type. A selected project makes the panel parent the
          // participant; otherwise the parent must be the project and the selected item is the
          // participant.
          if (entity.EntityType == EntityType.Project)
          {
            projectEntity = entity;
            contactEntity = sender.ParentEntity;
          }
          else
          {
            if (sender.ParentEntity.EntityType != EntityType.Project)
            {
              // A non-project item under a non-project parent has no participant link to remove,
              // so it is skipped without a dialog, although num has already been decremented for
              // it.
              continue;
            }
            projectEntity = sender.ParentEntity;
            contactEntity = entity;
          }
          // Reached only after an earlier dialog set ifAskTwice; a remembered No stops the
          // remaining items from being processed.
          if (ifAskTwice && res != DialogResult.Yes)
          {
            return;
          }
          if (!ifAskTwice)
          {
            // The message names the project type in plural form and the participant's name; it is
            // shown only while ifAskTwice is still false.
            res = FrmMessageBox.Show(Global.Global.FrmMain,
              string.Format(LanguageService.GetString(LangKeys.ConfirmRemoveMsg),
                ClientEntity.GetEntityName(projectEntity.EntityType, true), contactEntity.Name), LanguageService.GetString(LangKeys.Delete),
              MessageBoxButtons.YesNo, MessageBoxIcon.Question, num, ref ifAskTwice);
          }

          if (res == DialogResult.Yes)
          {        
            try
            {
              if (projectEntity.EntityType == EntityType.Project)
              {
                ProjectDB.RemoveProjectParticipant((ProjectItem) projectEntity, contactEntity);
              }
            }
            catch (AccessCacheException exception)
            {
              // Failures are handled per item: the error is logged and reported, and the loop
              // carries on with the next selected entity. The two specific cache exception types
              // get messages naming the project; any other cache error falls through to the
              // generic remove-failed message.
              Logger.LogError(exception, LogKeys.DeleteItemError);
              // The cache layer rejects this removal with a dedicated exception type, and the user
              // sees a message built from the project type name and the project's name.
              if (exception.ExceptionType == AccessCacheExceptionType.ProjectContainsOnlyOneProjectParticpantException)
              {
                PELDEBEXMessageBox.Show(Global.Global.FrmMain,
                  LanguageService.GetString(LangKeys.ProjectContainsOnlyOneProjectParticpantMsg,
                    ClientEntity.GetEntityName(EntityType.Project), projectEntity.Name), LanguageService.GetString(LangKeys.Error),
                  MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
              }
              else if (exception.ExceptionType == AccessCacheExceptionType.AssignedProjectParticipantExistsException)
              {
                PELDEBEXMessageBox.Show(Global.Global.FrmMain,
                  LanguageService.GetString(LangKeys.AssignedProjectParticipantExistsMsg,
                    ClientEntity.GetEntityName(EntityType.Project), projectEntity.Name), LanguageService.GetString(LangKeys.Error),
                  MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
              }
              else
              {
                PELDEBEXMessageBox.Show(Global.Global.FrmMain,
                  LanguageService.GetString(LangKeys.RemoveMemberFromEntityFailedMsg, contactEntity.Name,
                    ClientEntity.GetEntityName(EntityType.Project), projectEntity.Name), LanguageService.GetString(LangKeys.Error),
                  MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
              }
            }
            catch (Exception exception)
            {
              // Exceptions that are not cache exceptions get the same generic remove-failed text
              // as unrecognised cache errors, so the user cannot tell the two apart.
              Logger.LogError(exception, LogKeys.DeleteItemError);
              PELDEBEXMessageBox.Show(Global.Global.FrmMain,
                LanguageService.GetString(LangKeys.RemoveMemberFromEntityFailedMsg, contactEntity.Name,
                  ClientEntity.GetEntityName(EntityType.Project), projectEntity.Name), LanguageService.GetString(LangKeys.Error),
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
          }
        }
      }
      else
      {
        // Owned items follow the same num and ask-once scheme as the relation branch above, so one
        // remembered answer covers both sub-branches within a single call.
        int num = sender.SelectedEntities.Count;
        foreach (IEntityItem entity in sender.SelectedEntities)
        {
          num--;
          // Under a user parent, or when isDeleteEvenCategory is set, the entity itself is deleted
          // through the panel. Otherwise only its Belong link to the parent is removed.
          if (sender.ParentEntity.EntityType == EntityType.User || isDeleteEvenCategory)
          {
            if (ifAskTwice && res != DialogResult.Yes)
            {
              return;
            }
            IEntityItem owner = sender.ParentEntity;
            if (isDeleteEvenCategory)
            {
              // With isDeleteEvenCategory, the confirmation names the current user as the owner
              // even when the panel's parent is a category.
              owner = UserDB.CurrentUser();
            }
            if (!ifAskTwice)
            {
              res = FrmMessageBox.Show(Global.Global.FrmMain, LanguageService.GetString(LangKeys.ConfirmDeleteFromOwnerMsg, ClientEntity.GetEntityName(sender.PanelEntityType, true), entity.Name, ClientEntity.GetEntityName(owner.EntityType, true), owner.Name), LanguageService.GetString(LangKeys.Delete), MessageBoxButtons.YesNo, MessageBoxIcon.Question, num, ref ifAskTwice);
            }

            if (res == DialogResult.Yes)
            {
              try
              {
                // Deletion is delegated to the panel's own DeleteItem, so the panel decides how
                // the entity is removed for its type.
                sender.DeleteItem(entity);
              }
              catch (Exception exception)
              {
                Logger.LogError(exception, LogKeys.DeleteItemError);
                PELDEBEXMessageBox.Show(Global.Global.FrmMain, LanguageService.GetString(LangKeys.DeleteEntityFailedMsg, ClientEntity.GetEntityName(entity.EntityType, true), entity.Name), LanguageService.GetString(LangKeys.Error), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
              }
            }
          }
          else
          {
            if (ifAskTwice && res != DialogResult.Yes)
            {
              return;
            }
            if (!ifAskTwice)
            {
              res = FrmMessageBox.Show(Global.Global.FrmMain, LanguageService.GetString(LangKeys.ConfirmDeleteFromOwnerMsg, ClientEntity.GetEntityName(sender.PanelEntityType, true), entity.Name, ClientEntity.GetEntityName(sender.ParentEntity.EntityType, true), sender.ParentEntity.Name), LanguageService.GetString(LangKeys.Delete), MessageBoxButtons.YesNo, MessageBoxIcon.Question, num, ref ifAskTwice);
            }

            if (res == DialogResult.Yes)
            {
              try
              {
                // Removes the Belong relation between the selected entity, typed by the panel's
                // entity type, and the panel parent; the main form is passed along as the owner
                // window.
                EntityRelationDB.DeleteRemove(Global.Global.FrmMain, sender.PanelEntityType, entity.Id, sender.ParentEntity.EntityType, sender.ParentEntity.Id, EntityRelationType.Belong);
              }
              catch (Exception exception)
              {
                Logger.LogError(exception, LogKeys.DeleteItemError);
                PELDEBEXMessageBox.Show(Global.Global.FrmMain, LanguageService.GetString(LangKeys.DeleteEntityFailedMsg, ClientEntity.GetEntityName(entity.EntityType, true), entity.Name), LanguageService.GetString(LangKeys.Error), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
              }
            }
          }
        }
      }
    }

    #endregion

    #region Letter

        /// <summary>
        /// 生成多个Word
        /// </summary>
        /// <param name="sender"></param>
        public static void NewLetter(ISinglePanel sender)
        {
            try
            {
                // An empty selection returns before any server call is made.
                if (sender.SelectedEntities.Count == 0)
                {
                    return;
                }

                // The default Letter template is read once and reused for every selected item.
                MSWordTemplateLong templateLong =
                    ServerProvider.Server.MSWordTemplateDB.ReadDefault(MSWordTemplateType.Letter);
                if (templateLong == null)
                {
                    PELDEBEXMessageBox.Show(LanguageService.GetString(LangKeys.NoDefaultWordTemplate),
                        LanguageService.GetString(LangKeys.NewLetter), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // The panel type chooses the population routine. A project panel uses project
                // fields; contacts or companies listed as members of a project get
                // member-plus-project fields; every other panel uses plain entity fields.
                if (sender.PanelEntityType == EntityType.Project)
                {
                    NewLetterToProject(sender, templateLong);
                }
                else if ((sender.PanelEntityType == EntityType.Contact ||
                          sender.PanelEntityType == EntityType.Company) && sender.ParentEntity != null &&
                         sender.ParentEntity.EntityType == EntityType.Project &&
                         sender.ParentRelation == EntityRelationType.Relation)
                {
                    NewLetterToProjectMember(sender, templateLong);
                }
                else
                {
                    // One Word document is generated per selected item, each populated from
                    // item.Clone() rather than from the panel's own object.
                    foreach (IEntityItem item in sender.SelectedEntities)
                    {
                        MSWordDocument letter = new MSWordDocument();
                        letter.Populate(templateLong, item.Clone());
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure, including the template read, is reported once; the foreach stops at
                // the first item that throws, so later items get no letter.
                Logger.LogError(exception, LogKeys.NewLetterError);
                PELDEBEXMessageBox.Show(LanguageService.GetString(LangKeys.NewLetterFailedMsg),
                    LanguageService.GetString(LangKeys.NewLetter), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        public static void NewLetterToProjectMember(ISinglePanel sender, MSWordTemplateLong templateLong)
        {
            try
            {
                // A null template produces nothing and no message; NewLetter and NewLetterOther
                // check for it first, so only other callers reach this return.
                if (templateLong == null)
                {
                    return;
                }

               
                    
                    foreach (IEntityItem item in sender.SelectedEntities)
                    {
                        MSWordDocument letter = new MSWordDocument();
                        // The parent is cloned anew for every item. If the parent is not a
                        // ProjectItem, the as-cast yields null and no letter is produced for any
                        // item, without any message.
                        ProjectItem projectItem = sender.ParentEntity.Clone() as ProjectItem;
                        if (projectItem != null)
                        {
                            letter.PopulateProjectMember(templateLong, item.Clone(), projectItem);

                        }

                    }
            }
            catch (Exception exception)
            {
                // This method has its own catch, so a failure here is reported by this method and
                // never reaches NewLetter's catch block.
                Logger.LogError(exception, LogKeys.NewLetterError);
                PELDEBEXMessageBox.Show(LanguageService.GetString(LangKeys.NewLetterFailedMsg),
                    LanguageService.GetString(LangKeys.NewLetter), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        public static void NewLetterToProject(ISinglePanel sender, MSWordTemplateLong templateLong)
        {
            try
            {
                if (templateLong == null)
                {
                    return;
                }

               
                    
                    foreach (IEntityItem item in sender.SelectedEntities)
                    {
                        MSWordDocument letter = new MSWordDocument();
                        // Selected items that are not ProjectItem instances are skipped silently.
                        ProjectItem projectItem = item.Clone() as ProjectItem;
                        if (projectItem != null)
                        {
                            letter.PopulateProject(templateLong, projectItem);

                        }

                    }
            }
            catch (Exception exception)
            {
                Logger.LogError(exception, LogKeys.NewLetterError);
                PELDEBEXMessageBox.Show(LanguageService.GetString(LangKeys.NewLetterFailedMsg),
                    LanguageService.GetString(LangKeys.NewLetter), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        public static void NewLetterOther(ISinglePanel sender)
        {
            try
            {
                if (sender.SelectedEntities.Count == 0)
                {
                    return;
                }

                // The template list is read inside its own try, so a server failure produces a
                // "getting word templates failed" message instead of the generic letter failure.
                IList<MSWordTemplate> templates;
                try
                {
                    templates = ServerProvider.Server.MSWordTemplateDB.ReadAll(MSWordTemplateType.Letter);
                }
                catch (Exception exception)
                {
                    
                    Logger.LogError(exception, LogKeys.NewLetterError);
                    PELDEBEXMessageBox.Show(
                        LanguageService.GetString(LangKeys.GettingMemberFailed,
                            LanguageService.GetString(LangKeys.WordTemplate).ToLower()),
                        LanguageService.GetString(LangKeys.Error), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // An empty template list shows the same no-default-template message that NewLetter
                // uses.
                if (templates.Count == 0)
                {
                    PELDEBEXMessageBox.Show(LanguageService.GetString(LangKeys.NoDefaultWordTemplate),
                        LanguageService.GetString(LangKeys.NewLetter), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // The WordTemplate feature flag is read once and handed to the chooser form; how
                // the form uses it lies inside that form.
                bool hasTemplateLicense = Global.Global.IsEnabled(ClientFeatureType.WordTemplate);
                using (FrmChooseTemplate frm = new FrmChooseTemplate())
                {
                    frm.Templates = templates;
                    frm.HasTemplateLicense = hasTemplateLicense;
                    // Templates and HasTemplateLicense are both assigned before Init is called.
                    frm.Init();
                    if (frm.ShowDialog(Global.Global.FrmMain) != DialogResult.OK)
                    {
                        return;
                    }

                    // The chooser returns only an id. The full template with its fields is then
                    // fetched in a second server call, and a failure there lands in the outer
                    // catch.
                    Guid withFieldTemplateId = frm.SelectedTemplateId;
                    MSWordTemplateLong templateLong = ServerProvider.Server.MSWordTemplateDB.Read(withFieldTemplateId);

                    // Same three-way dispatch as NewLetter, but driven by the template the user
                    // picked instead of the default one.
                    if (sender.PanelEntityType == EntityType.Project)
                    {
                        NewLetterToProject(sender, templateLong);
                    }
                    else if ((sender.PanelEntityType == EntityType.Contact ||
                              sender.PanelEntityType == EntityType.Company) && sender.ParentEntity != null &&
                             sender.ParentEntity.EntityType == EntityType.Project &&
                             sender.ParentRelation == EntityRelationType.Relation)
                    {
                        NewLetterToProjectMember(sender, templateLong);
                    }
                    else
                    {
                        foreach (IEntityItem item in sender.SelectedEntities)
                        {
                            MSWordDocument letter = new MSWordDocument();
                            letter.Populate(templateLong, item.Clone());
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogError(exception, LogKeys.NewLetterError);
                PELDEBEXMessageBox.Show(LanguageService.GetString(LangKeys.NewLetterFailedMsg),
                    LanguageService.GetString(LangKeys.NewLetter), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    #endregion

    #region Email

    public static void NewEmail(ISinglePanel sender)
    {
      if (sender.SelectedEntities.Count == 0)
      {
        // With no selection, an empty compose window opens with no recipients and no project.
        Actions.PerformAction("MailMessageCompose", "MailMessageCompose", Global.Global.FrmMain, new ComposeNewEmailEventArgs());
      }
      else if (sender.SelectedEntities.Count == 1 && sender.SelectedEntities[0].EntityType == EntityType.Project)
      {
        // Exactly one selected project sends mail to that project's ticket. A multi-selection that
        // includes projects takes the recipient-list branch below instead.
        NewEmailToProject(sender, sender.SelectedEntities[0]);
      }
      else
      {
        IList<EmailRecipient> emailRecipients = new List<EmailRecipient>();
        foreach (IEntityItem selectedEntity in sender.SelectedEntities)
        {
          string emailAddress = selectedEntity.EmailAddress;
          if (selectedEntity.EntityType == EntityType.Company || selectedEntity.EntityType == EntityType.Contact)
          {
            // 如果用户修改了关联组，求情服务器再获取一次这个组所属的邮件地址
            if (!EntityRelationDB.IfOwnEntity(selectedEntity.EntityType, selectedEntity.Id))
            {
              // For companies and contacts the current user does not own, the address is fetched
              // again from the server. If that lookup returns null, the ?. operator leaves
              // emailAddress null and the item is dropped below.
              emailAddress = CommonDB.GetEntityItem(selectedEntity.Entity)?.EmailAddress;
            }
          }
          // Items without an address are dropped without notice; if none has one, compose still
          // opens with an empty recipient list.
          if (!string.IsNullOrEmpty(emailAddress))
          {
            EmailRecipient emailRecipient = new EmailRecipient() { Name = selectedEntity.Name, Address = emailAddress };
            emailRecipients.Add(emailRecipient);
          }
        }
                       
        // This is an exact runtime type comparison, so only a ProjectItem parent, and not a
        // subclass, takes the project path. ParentEntity must be non-null here.
        if (sender.ParentEntity.GetType() != typeof (ProjectItem))
        {
          Actions.PerformAction("MailMessageCompose", "MailMessageCompose", Global.Global.FrmMain, new ComposeNewEmailEventArgs(emailRecipients));
        }
        else
        {
          // Under a project parent, compose receives the recipients together with the project's
          // TicketId and SendToProject, which requires reading the full project from the server.
          string ticketId = ProjectDB.Read(sender.ParentEntity.Id).Project.TicketId;
          Actions.PerformAction("MailMessageCompose", "MailMessageCompose", Global.Global.FrmMain, new ComposeNewEmailEventArgs(emailRecipients, ticketId, ComposeNewEmailType.SendToProject));
        }
      }
    }

    #endregion

    #region SMS

    public static void NewSMS(ISinglePanel sender)
    {
      if (sender.SelectedEntities.Count == 0)
      {
        Actions.PerformAction("SMSSend", "SMSSend", Global.Global.FrmMain, new NewSMSFromEmptyEventArgs());
      }
      else
      {
        // Only the first selected item is used; the rest of the selection is ignored.
        IEntityItem selectedEntity = sender.SelectedEntities[0];
        IList<PhoneNumber> phoneNumberList = new List<PhoneNumber>();
        
        if (selectedEntity.EntityType == EntityType.Contact || selectedEntity.EntityType == EntityType.Company)
        {
          // Phone numbers are read only for contacts and companies. Every other type is passed
          // with the empty list created above, and the SMS module receives the item itself in both
          // cases.
          phoneNumberList = ServerProvider.Instance.Server.PhoneNumberDB.ReadAll(new Entity(selectedEntity.EntityType, selectedEntity.Id));
        }
        Actions.PerformAction("SMSSend", "SMSSend", Global.Global.FrmMain, new NewSMSFromEntityItemEventArgs(selectedEntity, phoneNumberList));
      }
    }

    public static void NewEmailToProject(ISinglePanel sender, IEntityItem entityItem)
    {
      // Reads the full project only to obtain its TicketId; the recipient list is null, so compose
      // gets a ticket and a send type but no addresses.
      string ticketId = ProjectDB.Read(entityItem.Id).Project.TicketId;
      Actions.PerformAction("MailMessageCompose", "MailMessageCompose", Global.Global.FrmMain, new ComposeNewEmailEventArgs(null, ticketId, ComposeNewEmailType.SendToProject));
    }

    /// <summary>
    /// 新建电子邮件
    /// </summary>
    /// <param name="sender"></param>
    public static void NewEmailOthers(ISinglePanel sender)
    {
      // Expects at least one selected item, since index 0 is read without a count check; only that
      // first item is used.
      IEntityItem selectedEntity = sender.SelectedEntities[0];
      IList<EmailAddress> emailAddressList = null;
      try
      {
        emailAddressList = EmailAddressDB.ReadAll(selectedEntity.Entity);
      }
      catch (Exception exception)
      {
        Logger.LogError(exception, LogKeys.NewEmailOthersErr);
        PELDEBEXMessageBox.Show(LanguageService.GetString(LangKeys.GettingMemberFailed, LanguageService.GetString(LangKeys.EmailAddress).ToLower()), LanguageService.GetString(LangKeys.Error), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return;
      }

      // An entity with no stored addresses gets a message and no compose window.
      if (emailAddressList.Count == 0)
      {
        PELDEBEXMessageBox.Show(LanguageService.GetString(LangKeys.MemberNotHave, LanguageService.GetString(LangKeys.EmailAddress)), LanguageService.GetString(LangKeys.NewEmail), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
      else
      {
        using (FrmChooseEmailAddress frmChooseEmailAddress = new FrmChooseEmailAddress())
        {
          frmChooseEmailAddress.EmailAddresses = emailAddressList;
          if (frmChooseEmailAddress.ShowDialog(Global.Global.FrmMain) != DialogResult.OK)
          {
            return;
          }

          IList<EmailRecipient> emailRecipients = new List<EmailRecipient>();
          // The addresses are read back from the dialog after OK, and each one becomes a recipient
          // named after the selected entity.
          foreach (EmailAddress emailAddress in frmChooseEmailAddress.EmailAddresses)
          {
            EmailRecipient emailRecipient = new EmailRecipient() { Name = selectedEntity.Name, Address = emailAddress.Email };
            emailRecipients.Add(emailRecipient);
          }
          
          // Same rule as NewEmail: an exact ProjectItem parent attaches the project's ticket and
          // SendToProject.
          if (sender.ParentEntity.GetType() != typeof (ProjectItem))
          {
            Actions.PerformAction("MailMessageCompose", "MailMessageCompose", Global.Global.FrmMain, new ComposeNewEmailEventArgs(emailRecipients));
          }
          else
          {
            string ticketId = ProjectDB.Read(sender.ParentEntity.Id).Project.TicketId;
            Actions.PerformAction("MailMessageCompose", "MailMessageCompose", Global.Global.FrmMain, new ComposeNewEmailEventArgs(emailRecipients, ticketId, ComposeNewEmailType.SendToProject));
          }
        }
      }
    }


    #endregion

    #region BulkEmail

    public static void NewBulkEmail(ISinglePanel sender)
    {
      IList<IEntityItem> entityItemList = sender.SelectedEntities;
      // The whole selection is passed unfiltered; the bulk compose module works out which of the
      // items can be mailed.
      Actions.PerformAction("BulkMessageCompose", "BulkMessageCompose", Global.Global.FrmMain, new MultiEntityArgs(entityItemList));
    }

    #endregion
    #region BulkSMS

    public static void NewBulkSMS(ISinglePanel sender)
    {
      // Contacts take precedence: a selection of two contacts and three companies sends to the two
      // contacts only. Companies are used only when no contact is selected.
      List<IEntityItem> list = sender.SelectedEntities.Where(m => m.EntityType == EntityType.Contact).ToList();
      if (list.Count == 0)
        list = sender.SelectedEntities.Where(m => m.EntityType == EntityType.Company).ToList();
      if (list.Count != 0)
      {
        Actions.PerformAction("SMSBulkSend", "SMSBulkSend", Global.Global.FrmMain, new NewBulkSMSEventArgs(list));
      }
      else
      {
        // Categories are used only when the selection holds no contact and no company, and they go
        // through a separate args type. With none of the three types selected, nothing happens.
        list = sender.SelectedEntities.Where(m => m.EntityType == EntityType.Category).ToList();
        if (list.Count == 0)
          return;
        Actions.PerformAction("SMSBulkSend", "SMSBulkSend", Global.Global.FrmMain, new NewBulkSMSFromCategoryEventArgs(list));
      }
    }
    #endregion

    #region PhoneCall

    public static void NewPhoneCall(ISinglePanel sender)
    {
      if (sender.SelectedEntities.Count == 0)
      {
        // The dialer opens with null args when nothing is selected, and with the first selected
        // item otherwise.
        Actions.PerformAction("DialerLoad", "DialerLoad", Global.Global.FrmMain, null);
      }
      else
      {
        IEntityItem selectedEntity = sender.SelectedEntities[0];
        Actions.PerformAction("DialerLoad", "DialerLoad", Global.Global.FrmMain, new DialerLoadArgs(selectedEntity));
      }
    }

    #endregion

    #region Calendar Appointment


    public static List<Entity> GetEntityList(ISinglePanel sender, IList<IEntityItem> items)
    {
      // 如果是虚拟的用户公司或者联系人合并为虚拟项目联系人公司，需要根据selectedEntities获取真实实体类型
      Entity projectEntity = null;
      // A Relation parent means the panel lists items linked to another entity. Only in that case
      // are system items replaced by their real entities.
      if (sender.ParentRelation == EntityRelationType.Relation)
      {
        projectEntity = sender.ParentEntity.Entity;
      }
      List<Entity> entities = new List<Entity>();
      foreach (IEntityItem item in items)
      {
        if (projectEntity != null && item.IfSystem)
        {
          // A system item is replaced by an Entity of the same type keyed by its SystemId. A
          // merged system contact under a project therefore contributes the SystemId, not its own
          // Id.
          entities.Add(new Entity(item.EntityType, item.SystemId));
        }
        else
        {
          // Every other item contributes item.Entity.Clone(), keeping its own type and Id.
          entities.Add(item.Entity.Clone());
        }
      }
      return entities;
    }
    public static void NewAppointment(ISinglePanel sender)
    {
      if (sender.SelectedEntities.Count == 0)
      {
        // An empty selection opens an appointment with an empty subject and no linked entities.
        Actions.PerformAction("NewCalendarAppointment", "NewCalendarAppointment", Global.Global.FrmMain, new ComposeNewAppointmentArgs(string.Empty, new List<Entity>()));
      }
      else
      {
        IList<IEntityItem> selectedEntities = sender.SelectedEntities;
        // 如果是虚拟的用户公司或者联系人合并为虚拟项目联系人公司，需要根据selectedEntities获取真实实体类型
        List<Entity> entityList = GetEntityList(sender, selectedEntities);
        // The subject is the localized Appointment word, then Lb.Colon, then the first selected
        // item's name; all mapped entities are still linked.
        string subject = LanguageService.GetString(LangKeys.Appointment) + Lb.Colon + selectedEntities[0].Name;
        Actions.PerformAction("NewCalendarAppointment", "NewCalendarAppointment", Global.Global.FrmMain, new ComposeNewAppointmentArgs(subject, entityList));
      }
    }

    public static void NewSharedAppointment(ISinglePanel sender, Guid userId)
    {
      if (sender.SelectedEntities.Count == 0)
      {
        // Same as NewAppointment, but userId is passed along so the appointment is created for
        // that user's shared calendar args.
        Actions.PerformAction("NewCalendarAppointment", "NewCalendarAppointment", Global.Global.FrmMain, new ComposeNewSharedAppointmentArgs(string.Empty, new List<Entity>(), userId));
      }
      else
      {
        IList<IEntityItem> selectedEntities = sender.SelectedEntities;
        List<Entity> entityList = GetEntityList(sender, selectedEntities);
        string subject = LanguageService.GetString(LangKeys.Appointment) + Lb.Colon + selectedEntities[0].Name;
        Actions.PerformAction("NewCalendarAppointment", "NewCalendarAppointment", Global.Global.FrmMain, new ComposeNewSharedAppointmentArgs(subject, entityList, userId));
      }
    }

    #endregion

    #region Notes

    /// <summary>
    /// 新建自定义实体
    /// </summary>
    /// <param name="sender"></param>
    public static void NewNote(ISinglePanel sender)
    {
      if (sender.SelectedEntities.Count == 0)
      {
        // With nothing selected, a blank note is created with no linked entities.
        Actions.PerformAction("CreateEntityAction", "CreateEntityAction", Global.Global.FrmMain, new CreateEntityEventArgs());
      }
      else
      {
        // Notes link the raw Entity keys, not GetEntityList's output, so system items are not
        // mapped to their SystemId here.
        IList<Entity> list = sender.SelectedEntities.Select(e => e.Entity).ToList();
        // The title is the first selected item's name, then Lb.Colon, then the localized Note
        // word.
        Actions.PerformAction("CreateEntityAction", "CreateEntityAction", Global.Global.FrmMain, new CreateEntityEventArgs(sender.SelectedEntities[0].Name + Lb.Colon + LanguageService.GetString(LangKeys.Note), list));
      }
    }

    #endregion

    #region Rosters

    public static void NewRoster(ISinglePanel sender)
    {
      // There is no empty-selection check here: an empty selection yields an empty entity list,
      // and the roster schedule still opens.
      IList<IEntityItem> selectedEntities = sender.SelectedEntities;
      // 如果是虚拟的用户公司或者联系人合并为虚拟项目联系人公司，需要根据selectedEntities获取真实实体类型
      List<Entity> entityList = GetEntityList(sender, selectedEntities);
      Actions.PerformAction("RosterDaySchedule", "RosterDaySchedule", Global.Global.FrmMain, new ComposeNewRosterArgs(entityList));
    }

    public static void AddRosterMember(ISinglePanel sender)
    {
      // Unlike NewRoster, adding roster members with nothing selected does nothing.
      if (sender.SelectedEntities.Count == 0)
      {
        return;
      }

      IList<IEntityItem> selectedEntities = sender.SelectedEntities;
      // 如果是虚拟的用户公司或者联系人合并为虚拟项目联系人公司，需要根据selectedEntities获取真实实体类型
      List<Entity> entityList = GetEntityList(sender, selectedEntities);
      Actions.PerformAction("RosterAddMember", "RosterAddMember", Global.Global.FrmMain, new AddRosterMemberArgs(entityList));
    }

    #endregion

    #region Oppor

    public static void NewOpportunity(ISinglePanel sender)
    {
      if (sender.SelectedEntities.Count == 0)
      {
        Actions.PerformAction("OppoNewForm", "NewForm", Global.Global.FrmMain, new CreateOpportunityEventArgs());
      }
      else
      {
        Entity projectEntity = null;
        // The mapping is stricter than in GetEntityList: system items are replaced only when the
        // parent under a Relation is actually a Project. Items are also not cloned here.
        if (sender.ParentRelation == EntityRelationType.Relation)
        {
          projectEntity = sender.ParentEntity.Entity;
        }
        IList<Entity> list = new List<Entity>();
        foreach (IEntityItem selectedEntity in sender.SelectedEntities)
        {
          Entity itemEntity;
          // 如果是虚拟的用户公司或者联系人合并为虚拟项目联系人公司，需要根据selectedEntities获取真实实体类型
          if (projectEntity != null && projectEntity.EntityType == EntityType.Project && selectedEntity.IfSystem)
          {
            itemEntity = new Entity(selectedEntity.Entity.EntityType, selectedEntity.SystemId);
          }
          else
          {
            itemEntity = selectedEntity.Entity;
          }
          list.Add(itemEntity);
        }

        // The title formats the item object itself rather than its Name, so its text depends on
        // the item's ToString, followed directly by ItemName.Opportunity with no separator.
        Actions.PerformAction("OppoNewForm", "NewForm", Global.Global.FrmMain, new CreateOpportunityEventArgs(string.Format("{0}{1}", sender.SelectedEntities[0], ItemName.Opportunity), list));
      }
    }

    #endregion

    #region Task

    public static void NewTask(ISinglePanel sender)
    {
      if (sender.SelectedEntities.Count == 0)
      {
        Actions.PerformAction("TaskNewForm", "NewForm", Global.Global.FrmMain, new CreateTaskEventArgs());
      }
      else
      {
        // Tasks link the raw Entity keys of every selected item, with no SystemId mapping.
        IList<Entity> list = sender.SelectedEntities.Select(e => e.Entity).ToList();
        // The title is the first item's name, then Lb.Colon, then ItemName.Task.
        Actions.PerformAction("TaskNewForm", "NewForm", Global.Global.FrmMain, new CreateTaskEventArgs(sender.SelectedEntities[0].Name + Lb.Colon + ItemName.Task, list));
      }
    }

    #endregion

    #region Accounting

    /// <summary>
    /// 新建一个报价单
    /// </summary>
    /// <param name="sender"></param>
    public static void NewEstimate(ISinglePanel sender)
    {
      if (sender.SelectedEntities.Count == 0)
      {
        return;
      }
      // Only the first selected entity becomes the document's counterpart. NewEstimate and
      // NewInvoice differ only in the InvoiceType they pass.
      IEntityItem selectedEntity = sender.SelectedEntities[0];
      Actions.PerformAction("InvoiceBaseArgs", "InvoiceBaseForm", Global.Global.FrmMain, new CreateInvoiceBaseEventArgs(selectedEntity.Entity, InvoiceType.Estimate, new Guid()));
    }

    /// <summary>
    /// 新建一个导入单
    /// </summary>
    /// <param name="sender"></param>
    public static void NewInvoice(ISinglePanel sender)
    {
      if (sender.SelectedEntities.Count == 0)
      {
        return;
      }
      // Same form and action as NewEstimate, but with InvoiceType.Invoice.
      IEntityItem selectedEntity = sender.SelectedEntities[0];
      Actions.PerformAction("InvoiceBaseArgs", "InvoiceBaseForm", Global.Global.FrmMain, new CreateInvoiceBaseEventArgs(selectedEntity.Entity, InvoiceType.Invoice, new Guid()));
    }

    #endregion

    #region Waybill

    public static void NewWaybill(ISinglePanel sender)
    {
      // Every selected entity is linked to the new waybill, and an empty selection gives an empty
      // list; the first argument is null in both cases.
      IList<Entity> list = sender.SelectedEntities.Select(e => e.Entity).ToList();
      Actions.PerformAction("WaybillNewForm", "NewForm", Global.Global.FrmMain, new CreateWaybillEventArgs(null, list));
    }

    #endregion
    #region Ticket

    public static void NewTicket(ISinglePanel sender)
    {
      // Same pattern as NewWaybill: all selected entity keys are linked, and the first argument is
      // null.
      IList<Entity> list = sender.SelectedEntities.Select(e => e.Entity).ToList();
      Actions.PerformAction("TicketNewForm", "NewForm", Global.Global.FrmMain, new CreateTicketEventArgs(null, list));
    }

    #endregion

    #region Summary
    public static void ShowSummary(ISinglePanel sender)
    {
      // Expects a non-empty selection; the comment manager opens for the first selected entity's
      // key.
      Entity entityKey = sender.SelectedEntities[0].Entity;
      Actions.PerformAction("CommentMgr", "CommentMgr", Global.Global.FrmMain, new CommentEventArgs(entityKey));
    }
    #endregion

    #region Website
    public static void Facebook(ISinglePanel sender)
    {
      // Each of the four social and website handlers opens the matching field of the first
      // selected item through OpenUrl, which validates it first.
      OpenUrl(sender.SelectedEntities[0].Facebook);
    }
    public static void Twitter(ISinglePanel sender)
    {
      OpenUrl(sender.SelectedEntities[0].Twitter);
    }
    public static void LinkedIn(ISinglePanel sender)
    {
      OpenUrl(sender.SelectedEntities[0].LinkedIn);
    }
    public static void ShowWebsite(ISinglePanel sender)
    {
      OpenUrl(sender.SelectedEntities[0].Website);
    }

    static Uri ValidateUrl(string url)
    {      
      Uri file;
      if ((Uri.TryCreate(url, UriKind.Absolute, out file) && IsWebUri(file)) ||
          (Uri.TryCreate("http://" + url, UriKind.Absolute, out file) && IsWebUri(file))) return new UriBuilder(file).Uri;
      else
      {
        // Null means neither attempt produced an http or https absolute URI; OpenUrl turns this
        // into a warning.
        return null;
      }
    }
    static bool IsWebUri(Uri uri)
    {
      // Only the http and https schemes count. Any other scheme fails the first test, and the
      // second attempt then depends on whether the prefixed string parses as a web URI.
      return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
    }
    private static void OpenUrl(string url)
    {
      Uri fileUri = ValidateUrl(url);
      // A rejected URL gives the user a warning and starts no process.
      if (fileUri == null )
      {
        PELDEBEXMessageBox.Show(LanguageService.GetString(LangKeys.CanNotOpenUrl),
        LanguageService.GetString(LangKeys.Warn), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return;
      }
      Process proc = new Process();
      // UseShellExecute must be true so the operating system opens the address with its default
      // handler. Without it, Process.Start would treat the URI string as an executable path.
      proc.StartInfo = new ProcessStartInfo(fileUri.AbsoluteUri)
      {
        UseShellExecute = true
      };
      proc.Start();
    }
    #endregion
    #region ShowMap
    public static async System.Threading.Tasks.Task ShowMap(ISinglePanel sender)
    {
      // 1. 准备数据
      List<PostAddress> postAddresses = new List<PostAddress>();
      List<IEntityItem> contactEntities = new List<IEntityItem>();

      // An entity is kept only when its address text is non-empty, which requires PostAddress
      // itself to be non-null. Both lists grow together, so index i of one matches index i of the
      // other.
      foreach (IEntityItem entity in sender.SelectedEntities)
      {
        if (!string.IsNullOrEmpty(entity.PostAddress.ToString()))
        {
          postAddresses.Add(entity.PostAddress.Clone());
          contactEntities.Add(entity);
        }
      }

      // 2. 启动 Map 窗口
      Actions.PerformAction("ShowRightViews", "ShowRightViews",
          Global.Global.FrmMain, new ShowNavBarItemArgs(NavBarItemType.Maps));

      // 3. 等待 Map 控件初始化

      Stopwatch sw = Stopwatch.StartNew();
      // Polls every 100 ms until the map reports it is loaded, or until 15 seconds have passed.
      // After a timeout, execution still falls through to the plotting step.
      while (true)
      {
        // Awaiting the delay keeps the UI thread free while the map view initializes. Because the
        // wait comes first, at least 100 ms always pass before the first check.
        await System.Threading.Tasks.Task.Delay(100);

        // 超时保护（15 秒）
        if (sw.Elapsed > TimeSpan.FromSeconds(15))
          break;

        // The MapIsLoaded action is expected to return an IsMapLoadedEventArgs; the direct cast
        // throws if it returns anything else.
        IsMapLoadedEventArgs args =
            (IsMapLoadedEventArgs)Actions.PerformAction(ActionConstants.GoogleMaps, nameof(ActionConstants.MapIsLoaded), Global.Global.FrmMain,
                EventArgs.Empty);

        if (args.IsLoaded)
          break;
      }

      sw.Stop();

      // 4. 画点
      if (postAddresses.Count > 0)
      {
        // With no usable address, the map view has still been opened but nothing is plotted.
        // Otherwise the logged-in user's contact supplies the starting point.
        ContactItem contactItem = ContactDB.ContactFromContactId(Global.Global.LoginContactId);
        PostAddress originPostAddress = contactItem.PostAddress;

        // A blank origin address is sent as null rather than as an empty address.
        if (string.IsNullOrWhiteSpace(contactItem.PostAddress.ToString()))
        {
          originPostAddress = null;
        }

        // The entity array and the address array are passed side by side, so their index alignment
        // from the collection loop is kept.
        FindLocationEventArgs findLocationArgs = new FindLocationEventArgs(
                sender.PanelEntityType,
                contactEntities.ToArray(), originPostAddress,
                postAddresses.ToArray());

        Actions.PerformAction(ActionConstants.GoogleMaps, nameof(ActionConstants.FindLocation), Global.Global.FrmMain, findLocationArgs);
      }
    }
    #endregion

    #region Copy Email Address
    public static void CopyEmailAddress(ISinglePanel sender)
    {
      // Builds one string of all selected addresses separated by semicolons, each formatted with
      // its item's name. Three items of which one has no address give two formatted entries joined
      // by a single semicolon.
      StringBuilder sb = new StringBuilder();
      foreach (IEntityItem item in sender.SelectedEntities)
      {
        if (!string.IsNullOrEmpty(item.EmailAddress))
        {
          if (sb.Length != 0)
          {
            sb.Append(";");
          }
          sb.Append(ClientEmailAddress.GetEmailAddress(item.Name, item.EmailAddress));
        }
      }
      // The debug log records the current thread's name, because WinForms clipboard access has to
      // happen on an STA thread.
      Logger.LogDebug(LogKeys.CopyClipboardThread, Thread.CurrentThread.Name);
      // copy: true keeps the text on the clipboard after the application exits; it retries up to 5
      // times with a 200 ms delay if the clipboard is busy.
      Clipboard.SetDataObject(sb.ToString(), true, 5, 200);
    }

    #endregion

    #region Enable Disable

    public static void EnableDisable(ISinglePanel sender, bool ifDisable)
    {
      IList<IEntityItem> selectedEntities = sender.SelectedEntities;
      // Ids are collected in selection order; the panel receives them together with its own entity
      // type and the ifDisable flag.
      List<Guid> guids = new List<Guid>();
      foreach (IEntityItem entity in selectedEntities)
      {
        guids.Add(entity.Id);
      }
      sender.EnableDisable(sender.PanelEntityType, guids, ifDisable);
    }

    #endregion

    #region Calendar Handling

    public static void DoAction(Guid populatedContactId, ActionType populatedAction)
    {
      // An empty contact id, or ActionType.None, means there is nothing to do, and no server call
      // is made.
      if (populatedContactId != Guid.Empty && populatedAction != ActionType.None)
      {
        // The contact is read for every action type, because its name builds the titles and its
        // default address builds the email recipient.
        ContactLong contact = ContactDB.Read(populatedContactId);
        List<Entity> entityList = new List<Entity>();
        entityList.Add(new Entity(EntityType.Contact, populatedContactId));
        // The first address flagged IsDefault is used. With none, the recipient list stays empty,
        // which only matters for the Email case.
        EmailAddress address = contact.EmailAddresses.FirstOrDefault(t => t.IsDefault);
        IList<EmailRecipient> emailRecipients = new List<EmailRecipient>();
        if (address != null)
        {
          EmailRecipient emailRecipient = new EmailRecipient()
          {
            Name = CommonDB.GetEntityName(new Entity(EntityType.Contact, populatedContactId)),
            Address = address.Email
          };
          emailRecipients.Add(emailRecipient);
        }
        // The entity list always holds exactly this one contact. Action types not listed below do
        // nothing once the contact has been read.
        switch (populatedAction)
        {
          case ActionType.Email:
            Actions.PerformAction("MailMessageCompose", "MailMessageCompose", Global.Global.FrmMain, new ComposeNewEmailEventArgs(emailRecipients));
            break;
          case ActionType.Appointment:
            // The subject is the localized Appointment word, then Lb.Colon, then first name,
            // Lb.Space and last name.
            string appMessage = LanguageService.GetString(LangKeys.Appointment) + Lb.Colon + contact.Contact.FirstName + Lb.Space + contact.Contact.LastName;
            Actions.PerformAction("NewCalendarAppointment", "NewCalendarAppointment", Global.Global.FrmMain, new ComposeNewAppointmentArgs(appMessage, entityList));
            break;
          case ActionType.Note:
            string noteMessage = contact.Contact.FirstName + Lb.Space + contact.Contact.LastName + Lb.Colon + LanguageService.GetString(LangKeys.Note);
            Actions.PerformAction("CreateEntityAction", "CreateEntityAction", Global.Global.FrmMain, new CreateEntityEventArgs(noteMessage, entityList));
            break;
          case ActionType.Opportunity:
            Actions.PerformAction("OppoNewForm", "NewForm", Global.Global.FrmMain, new CreateOpportunityEventArgs(contact.Contact.FirstName + Lb.Space + contact.Contact.LastName + Lb.Colon + ItemName.Opportunity, entityList));
            break;
          case ActionType.Task:
            string taskMessage = contact.Contact.FirstName + Lb.Space + contact.Contact.LastName + Lb.Colon + ItemName.Task;
            // Unlike the other cases, the task form is reached directly through the TaskNewForm
            // module's primary module rather than through Actions.PerformAction.
            ModuleInfoCollection.InstanceOf()["TaskNewForm"].PrimaryModule.PerformAction("NewForm", Global.Global.FrmMain, new CreateTaskEventArgs(taskMessage, entityList));
            break;
          case ActionType.Letter:
            try
            {
              MSWordTemplateLong templateLong =
                ServerProvider.Server.MSWordTemplateDB.ReadDefault(MSWordTemplateType.Letter);
              if (templateLong == null)
              {
                PELDEBEXMessageBox.Show(LanguageService.GetString(LangKeys.NoDefaultWordTemplate),
                  LanguageService.GetString(LangKeys.NewLetter), MessageBoxButtons.OK, MessageBoxIcon.Information);
                // This return leaves DoAction entirely, after the user has been told that there is
                // no default letter template.
                return;
              }

              // The item is fetched fresh from CommonDB and passed without Clone, unlike the
              // panel-based letter handlers.
              IEntityItem item = CommonDB.GetEntityItem(new Entity(EntityType.Contact, populatedContactId));
              MSWordDocument letter = new MSWordDocument();
              letter.Populate(templateLong, item);
            }
            catch (Exception exception)
            {
              Logger.LogError(exception, LogKeys.NewLetterError);
              PELDEBEXMessageBox.Show(LanguageService.GetString(LangKeys.NewLetterFailedMsg),
                LanguageService.GetString(LangKeys.NewLetter), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            break;
        }
      }
    }

    #endregion

    #region Task Template

    public static void TaskTemplate(ISinglePanel sender)
    {
      // Delegates to the list overload with the panel's current selection.
      TaskTemplate(sender.SelectedEntities);
    }
    public static void TaskTemplate(IList<IEntityItem> entityItems)
    {
      // With an empty list, no dialog is shown and no server call is made.
      if (entityItems.Count == 0)
      {
        return;
      }

      // Selections larger than TaskWorkFlowMaxEntityAllowed are refused before the template dialog
      // opens; the message includes the limit.
      if (entityItems.Count > Global.Global.TaskWorkFlowMaxEntityAllowed)
      {
        PELDEBEXMessageBox.Show(string.Format(LanguageService.GetString(LangKeys.EntityCountReachMaxAllowed),
          Global.Global.TaskWorkFlowMaxEntityAllowed));
        return;
      }

      Guid taskTemplatelId;
      using (FrmTaskTemplateList templateList = new FrmTaskTemplateList())
      {
        // Cancelling the dialog, or confirming it without a selected template, returns without
        // creating any tasks.
        if (templateList.ShowDialog(Global.Global.FrmMain) == DialogResult.OK)
        {
          TaskTemplateListListView listView = templateList.SelectedTaskTemplateListListView;
          if (listView == null)
          {
            return;
          }

          taskTemplatelId = listView.Id;
        }
        else
        {
          return;
        }
      }

      // The entity type is taken from the first item, and only items of that type are sent: a
      // selection of contact, company, contact gives the two contact ids.
      EntityType entityType = entityItems[0].EntityType;
      List<Guid> guids = entityItems.Where(m => m.EntityType == entityType).Select(m => m.Id).ToList();

      // A single server call creates the tasks for the chosen template, entity type and ids.
      ServerProvider.Server.TaskTemplateListBuildDB.CreateTasks(taskTemplatelId, entityType, guids);
    }
    #endregion
  }
}
