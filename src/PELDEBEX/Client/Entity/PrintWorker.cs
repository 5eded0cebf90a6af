/*
 * Turns a list of entity items into a single HTML string for printing. _Run sends each item by its
 * EntityType to a builder for companies, contacts or projects. Each builder reads the full record
 * from the Shared caches, writes a style block, a name header and one label/value table per filled
 * field, and ends with a <pageBreaker/> marker, so the per-entity fragments can simply be joined
 * in list order. User text goes through Encode. Post addresses are the exception:
 * GetFormattedPostAddress returns markup that is already encoded, and callers insert it as it is.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Extensions.Logging;

using PELDEBEX.Client.Access.Cache;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Entity.Properties;
using PELDEBEX.ServerCluster.Client;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Property;
using PELDEBEX.Utils.Common;
using PELDEBEX.ServerCluster.MetaData;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Extension;
using System.Linq;
using System.Data.SqlTypes;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.Library.FormLibrary;
using Shared = PELDEBEX.Client.Access.Cache.Shared;
using PhoneNumber = PELDEBEX.ServerCluster.Property.PhoneNumber;
using EmailAddress = PELDEBEX.ServerCluster.Property.EmailAddress;

namespace PELDEBEX.Client.Entity
{
	/// <summary>
	/// Runs on AsyncWorker, taking a list of items and producing one HTML string per run. The class
	/// holds no state of its own; it uses only the inherited logger and the shared caches.
	/// </summary>
	public class PrintWorker : AsyncWorker<IList<IEntityItem>, string>
	{
		/// <summary>
		/// Builds the output by appending each entity's fragment in input order. The result is one
		/// string holding every printable entity, with a page-break marker after each.
		/// </summary>
		protected override string _Run(IList<IEntityItem> entities)
		{
			StringBuilder builder = new StringBuilder();
			try
			{
				// A null list yields an empty document instead of an exception, so callers can
				// pass an empty selection.
				if( entities == null )
				{
					return string.Empty;
				}

				foreach( IEntityItem entity in entities )
				{
					// The cast in each case assumes the runtime class matches EntityType. An item
					// reporting Company that is not a CompanyItem would throw
					// InvalidCastException. Types with no case, such as categories, add nothing to
					// the output.
					switch( entity.EntityType )
					{
						case EntityType.Company:
							builder.Append( PrintCompany( (CompanyItem)entity ) );
							break;
						case EntityType.Contact:
							builder.Append( PrintContact( (ContactItem)entity ) );
							break;
						case EntityType.Project:
							builder.Append( PrintProject( (ProjectItem)entity ) );
							break;
					}
				}

				return builder.ToString();
			}
			catch( Exception ex )
			{
				// The exception is logged with the method name and then rethrown unchanged, so the
				// worker's caller still sees the failure.
				m_logger.LogError( ex, "PrintWorker._Run" );
				throw;
			}
		}


		/// <summary>
		/// Joins prefix, first, middle and last name with single spaces, skipping parts that are
		/// null or whitespace. It then adds the job title after a comma. For example, Prefix "Dr.",
		/// FirstName "Ann", LastName "Lee" and JobTitle "CEO" give "Dr. Ann Lee, CEO". The result
		/// is plain text and is encoded by the caller.
		/// </summary>
		private string GetPrintNameForContact( Contact contact )
		{
			StringBuilder formattedName = new StringBuilder();

			//Prefix
			if( !string.IsNullOrWhiteSpace( contact.Prefix ) )
			{
				formattedName.Append( contact.Prefix );
			}

			//First Name
			if( !string.IsNullOrWhiteSpace( contact.FirstName ) )
			{
				// A separator is added only when something is already written. This keeps a
				// leading space off names that have no prefix.
				if( formattedName.Length != 0 )
				{
					formattedName.Append( " " );
				}

				formattedName.Append( contact.FirstName );
			}

			//Middle Name
			if( !string.IsNullOrWhiteSpace( contact.MiddleName ) )
			{
				if( formattedName.Length != 0 )
				{
					formattedName.Append( " " );
				}

				formattedName.Append( contact.MiddleName );
			}

			//Last Name
			if( !string.IsNullOrWhiteSpace( contact.LastName ) )
			{
				if( formattedName.Length != 0 )
				{
					formattedName.Append( " " );
				}

				formattedName.Append( contact.LastName );
			}


			//Job Title
			if( !string.IsNullOrWhiteSpace( contact.JobTitle ) )
			{
				// The comma is skipped when the job title is the only part present. A contact with
				// just JobTitle "CEO" prints "CEO", not ", CEO".
				if( formattedName.Length != 0 )
				{
					formattedName.Append( ", " );
				}

				formattedName.Append( contact.JobTitle );
			}

			return formattedName.ToString();
		}


		/// <summary>
		/// Produces one contact's page. The sections appear in a fixed order: name header, name
		/// fields, companies, addresses, phones, emails, homepage, custom fields, comment and
		/// categories. A section appears only when it has data.
		/// </summary>
		private string PrintContact( ContactItem item )
		{
			StringBuilder builder = new StringBuilder();
			// Only the Id comes from the list item. Every printed field comes from the full record
			// read here, including the address, phone and email collections.
			ContactLong contactLong = Shared.ContactDB.Read( item.Id );
			Contact entity = contactLong.Contact;
			string name = GetPrintNameForContact( entity );

			StringBuilder comments = new StringBuilder();

			//page style
			builder.Append( "<style type=\"text/css\">" );
			// Each entity fragment carries its own copy of the print style sheet. A single
			// fragment therefore renders correctly when used alone.
			builder.Append( Resources.PrintStyle );
			builder.Append( "</style>" );

			//start
			builder.Append( "<div><table class=\"fieldtable\"><tr><td class=\"labelcell\"><div class=\"nametitle\">" );

			//name header
			builder.Append( Encode( name ) );

			// The value cell is filled from the local comments builder, which nothing writes to
			// before this point.
			builder.AppendFormat( "</div></td><td class=\"valuecell\">{0}</td></tr>", comments );

			//end of name header
			builder.Append( "</table>" );

			//Contact
			if( !string.IsNullOrWhiteSpace( entity.FirstName ) )
			{
				// Each field row uses the same two-cell table: a localized label followed by a
				// colon, and the encoded value. The nobr element keeps the label on one line.
				builder.AppendFormat(
					"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>",
					LanguageService.GetString( "IDS_FIRST_NAME" ), Encode( entity.FirstName ) );
			}

			if( !string.IsNullOrWhiteSpace( entity.LastName ) )
			{
				builder.AppendFormat(
					"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>",
					LanguageService.GetString( "IDS_LAST_NAME" ), Encode( entity.LastName ) );
			}

			if( !string.IsNullOrWhiteSpace( entity.JobTitle ) )
			{
				builder.AppendFormat(
					"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>",
					LanguageService.GetString( "IDS_JOB_TITLE" ), Encode( entity.JobTitle ) );
			}

			//Companies
			Guid[] companyIds = Shared.EntityRelationDB.ListAllIds( item.EntityType, item.Id, EntityType.Company, EntityRelationType.Sibling );
			// Companies are found through sibling relations from this contact to company entities.
			// No company row is written when there are none.
			if( companyIds.Length != 0 )
			{
				StringBuilder companies = new StringBuilder();
				// The plural title is used only for two or more companies. Exactly one gives the
				// singular form.
				string companyTitle = companyIds.Length > 1 ? EntityName.CompanyPlural : EntityName.Company;

				List<string> companyNames = new List<string>();
				foreach( Guid companyId in companyIds )
				{
					CompanyItem company = Shared.CompanyDB.CompanyFromCompanyId( companyId );
					companyNames.Add( Encode( company.Name ) );
				}

				// Each company name was encoded before joining. The ", " separators are added
				// afterwards, so they are never escaped.
				companies.Append( string.Join( ", ", companyNames.ToArray() ) );

				builder.AppendFormat(
					"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>", companyTitle, companies );
			}

			//Post Addresses
			if( contactLong.PostAddresses.Count != 0 )
			{
				// A section with at least one entry is wrapped in an item div to separate it
				// visually from the preceding rows.
				builder.Append( "<div class=\"item\">" );

				foreach( PostAddress postAddress in contactLong.PostAddresses )
				{
					// The label has its leading and trailing colons removed before the localized
					// word is appended. This avoids a doubled colon, since the row template adds
					// one itself. For example, "Work:" becomes "Work" plus a space and the address
					// word.
					string postLabel = Encode( postAddress.Label.Trim( ':' ) + " " + LanguageService.GetString( "IDS_ADDRESS" ) );
					// The formatted address is inserted without Encode, because
					// GetFormattedPostAddress has already encoded each part and added <br/> tags
					// that must stay as markup.
					builder.AppendFormat(
						"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>",
						postLabel, GetFormattedPostAddress( postAddress ) );
				}
			}

			//Phone Numbers
			if( contactLong.PhoneNumbers.Count != 0 )
			{
				builder.Append( "<div class=\"item\">" );

				foreach( PhoneNumber phoneNumber in contactLong.PhoneNumbers )
				{
					string phoneLabel = Encode( phoneNumber.Label.Trim( ':' ) + " " + LanguageService.GetString( "IDS_PHONE" ) );
					builder.AppendFormat(
						"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>",
						phoneLabel, Encode( Library.ClientLibrary.PhoneNumber.FormatPhoneNumber( phoneNumber ) ) );
				}
			}

			//Email Addresses
			if( contactLong.EmailAddresses.Count != 0 )
			{
				builder.Append( "<div class=\"item\">" );

				foreach( EmailAddress emailAddress in contactLong.EmailAddresses )
				{
					// An empty or null label falls back to the bare localized email word. A label
					// such as "Home:" becomes "Home" followed by the email word.
					string emailLabel = Encode( string.IsNullOrEmpty( emailAddress.Label ) ? LanguageService.GetString( "IDS_EMAIL" ) : emailAddress.Label.Trim( ':' ) + " " + LanguageService.GetString( "IDS_EMAIL" ) );
					builder.AppendFormat(
						"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>",
						emailLabel, Encode( emailAddress.Email ) );
				}
			}

			//Homepage
			if( !string.IsNullOrEmpty( entity.Homepage ) && !entity.Homepage.EqualsInvariant( "http://" ) )
			{
				builder.Append( "<div class=\"item\">" );

				string homepageLabel = LanguageService.GetString( "IDS_HOMEPAGE" );
				builder.AppendFormat(
					"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>",
					homepageLabel, Encode( entity.Homepage ) );
			}

			//Extensions
			if( contactLong.Extension != null && contactLong.Extension.Extensions.Count > 1 )
			{
				// The contact's field definitions are collected as IEntityMeta so the shared
				// EntityMetaComparer can order them. Custom fields therefore print in the
				// comparer's order, not the stored order.
				List<IEntityMeta> metaData = new List<IEntityMeta>();

				foreach( ContactMeta contactMeta in contactLong.ContactMetas )
				{
					metaData.Add( contactMeta );
				}

				EntityMetaComparer comparer = new EntityMetaComparer();
				metaData.Sort( comparer );

				// The item div is opened lazily, before the first printable custom field. If no
				// field has a value, no empty div is written.
				Boolean start = true;
				foreach( IEntityMeta meta in metaData )
				{
					if( meta.Printable )
					{
						// The null-conditional call turns a missing value into null. Missing, null
						// and whitespace-only values are all skipped.
						if( !string.IsNullOrWhiteSpace( contactLong.Extension.Extensions[meta.Name]?.ToString() ) )
						{
							if( start )
							{
								builder.Append( "<div class=\"item\">" );
								start = false;
							}

							// The raw stored value is converted to display text by
							// CustomField.GetValue, using its field definition. Both the
							// description and that text are then encoded.
							builder.AppendFormat(
								"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>",
								Encode( meta.Description ), Encode( CustomField.GetValue( meta, contactLong.Extension.Extensions[meta.Name] ) ) );
						}
					}
				}
			}

			//Comments
			if( !string.IsNullOrWhiteSpace( entity.Comment ) )
			{
				// The comment is encoded as a whole. Its text, including any angle brackets,
				// appears literally.
				builder.Append( "<div class=\"item\">" );
				string comment = LanguageService.GetString( "IDS_COMMENT" );
				builder.AppendFormat( "<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>", comment,
									  Encode( entity.Comment ) );
			}

			//Categories
			Guid[] categoryIds = Shared.EntityRelationDB.ListAllIds( item.EntityType, item.Id, EntityType.Category, EntityRelationType.Sibling );
			// Categories use the same sibling-relation lookup as companies. A single category gets
			// the singular title.
			if( categoryIds.Length != 0 )
			{
				StringBuilder categories = new StringBuilder();
				string categoryTitle = categoryIds.Length > 1 ? EntityName.CategoryPlural : EntityName.Category;

				List<string> categoryFullPaths = new List<string>();
				foreach( Guid categoryId in categoryIds )
				{
					CategoryItem category = Shared.CategoryDB.CategoryFromCategoryId( categoryId );
					// Each category is shown by its full path rather than its short name, so
					// nested categories can be told apart.
					categoryFullPaths.Add( Encode( category.FullPathWithoutAllCategories ) );
				}

				categories.Append( string.Join( ", ", categoryFullPaths.ToArray() ) );

				builder.AppendFormat(
					"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>", categoryTitle, categories );
			}

			//end

			builder.Append( "</table></div>" );
			// The page-break marker ends every entity fragment. The printing side can split the
			// joined output at it.
			builder.Append( "<pageBreaker/>" );

			return builder.ToString();
		}

		/// <summary>
		/// Builds a company page in the same order as a contact page. It has no name-field or
		/// related-company sections. The record is read from the company cache by Id, and the name
		/// in the header comes from the list item.
		/// </summary>
		private string PrintCompany( CompanyItem item )
		{
			StringBuilder builder = new StringBuilder();
			CompanyLong companyLong = Shared.CompanyDB.Read( item.Id );

			//page style
			builder.Append( "<style type=\"text/css\">" );
			builder.Append( Resources.PrintStyle );
			builder.Append( "</style>" );

			//start
			builder.Append( "<div><table class=\"fieldtable\"><tr><td class=\"labelcell\"><div class=\"nametitle\">" );

			//name header
			builder.AppendFormat( "</div></td><td class=\"valuecell\">{0}</td></tr>", Encode( item.Name ) );

			//end of name header
			builder.Append( "</table>" );

			//Post Addresses
			if( companyLong.PostAddresses.Count != 0 )
			{
				builder.Append( "<div class=\"item\">" );

				foreach( PostAddress postAddress in companyLong.PostAddresses )
				{
					// Company labels are lowercased before the colons are trimmed. For example,
					// "Main:" becomes "main" plus a space and the address word.
					string postLabel = Encode( postAddress.Label.ToLower().Trim( ':' ) + " " + LanguageService.GetString( "IDS_ADDRESS" ) );
					builder.AppendFormat(
						"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>",
						postLabel, GetFormattedPostAddress( postAddress ) );
				}
			}

			//Phone Numbers
			if( companyLong.PhoneNumbers.Count != 0 )
			{
				builder.Append( "<div class=\"item\">" );

				foreach( PhoneNumber phoneNumber in companyLong.PhoneNumbers )
				{
					string phoneLabel = Encode( phoneNumber.Label.ToLower().Trim( ':' ) + " " + LanguageService.GetString( "IDS_PHONE" ) );
					builder.AppendFormat(
						"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>",
						phoneLabel, Encode( Library.ClientLibrary.PhoneNumber.FormatPhoneNumber( phoneNumber ) ) );
				}
			}

			//Email Addresses
			if( companyLong.EmailAddresses.Count != 0 )
			{
				builder.Append( "<div class=\"item\">" );

				foreach( EmailAddress emailAddress in companyLong.EmailAddresses )
				{
					string emailLabel = Encode( emailAddress.Label.ToLower().Trim( ':' ) + " " + LanguageService.GetString( "IDS_EMAIL" ) );
					builder.AppendFormat(
						"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>",
						emailLabel, Encode( emailAddress.Email ) );
				}
			}

			//Homepage
			if( !string.IsNullOrEmpty( companyLong.Company.Homepage ) && !string.Equals( companyLong.Company.Homepage, "http://" ) )
			{
				string homepageLabel = LanguageService.GetString( "IDS_HOMEPAGE" );
				builder.AppendFormat(
					"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>",
					homepageLabel, Encode( companyLong.Company.Homepage ) );
			}

			//Extensions
			if( companyLong.Extension != null && companyLong.Extension.Extensions.Count > 1 )
			{
				List<IEntityMeta> metaData = new List<IEntityMeta>();

				foreach( CompanyMeta companyMeta in companyLong.CompanyMetas )
				{
					metaData.Add( companyMeta );
				}

				EntityMetaComparer comparer = new EntityMetaComparer();
				metaData.Sort( comparer );

				bool start = true;
				foreach( IEntityMeta meta in metaData )
				{
					// The value is checked for null before ToString is called, so a missing value
					// is skipped rather than converted. Blank text is skipped by the next test.
					if( meta.Printable && companyLong.Extension.Extensions[meta.Name] != null )
					{
						if( !string.IsNullOrWhiteSpace( companyLong.Extension.Extensions[meta.Name].ToString() ) )
						{
							if( start )
							{
								builder.Append( "<div class=\"item\">" );
								start = false;
							}

							builder.AppendFormat(
								"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>",
								Encode( meta.Description ), Encode( CustomField.GetValue( meta, companyLong.Extension.Extensions[meta.Name] ) ) );
						}
					}
				}
			}

			//Comments
			if( !string.IsNullOrWhiteSpace( companyLong.Company.Comment ) )
			{
				builder.Append( "<div class=\"item\">" );
				string comment = LanguageService.GetString( "IDS_COMMENT" );
				builder.AppendFormat( "<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>", comment,
									  Encode( companyLong.Company.Comment ) );
			}

			//Categories
			Guid[] categoryIds = Shared.EntityRelationDB.ListAllIds( item.EntityType, item.Id, EntityType.Category, EntityRelationType.Sibling );
			// The categories block is the same as in PrintContact, keyed by this company's type
			// and Id.
			if( categoryIds.Length != 0 )
			{
				StringBuilder categories = new StringBuilder();
				string categoryTitle = categoryIds.Length > 1 ? EntityName.CategoryPlural : EntityName.Category;

				List<string> categoryFullPaths = new List<string>();
				foreach( Guid categoryId in categoryIds )
				{
					CategoryItem category = Shared.CategoryDB.CategoryFromCategoryId( categoryId );
					categoryFullPaths.Add( Encode( category.FullPathWithoutAllCategories ) );
				}

				categories.Append( string.Join( ", ", categoryFullPaths.ToArray() ) );

				builder.AppendFormat(
					"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>", categoryTitle, categories );
			}

			//end

			builder.Append( "</table></div>" );
			// This marker separates this company's fragment from the next entity in _Run's output.
			builder.Append( "<pageBreaker/>" );

			return builder.ToString();
		}

		/// <summary>
		/// Builds a project page. Status, priority, start date, due date and percent complete are
		/// always printed, using the localized "none" word when they are unset. These are followed
		/// by custom fields, comment and categories.
		/// </summary>
		private string PrintProject( ProjectItem item )
		{
			StringBuilder builder = new StringBuilder();
			ProjectLong projectLong = Shared.ProjectDB.Read( item.Id );

			//page style
			builder.Append( "<style type=\"text/css\">" );
			builder.Append( Resources.PrintStyle );
			builder.Append( "</style>" );

			//start
			builder.Append( "<div><table class=\"fieldtable\"><tr><td class=\"labelcell\"><div class=\"idtitle\">" );

			//name header
			builder.AppendFormat( "</div></td><td class=\"valuecell\">{0}</td></tr>", Encode( item.Name ) );

			//end of name header
			builder.Append( "</table>" );

			//Status
			if( item.Status != Guid.Empty )
			{
				// Status is an Id into the project's property collection, and the row shows that
				// property's name. If the Id is not found there, the status row is left out
				// entirely rather than showing "none".
				ProjectProperty status = projectLong.Properties[item.Status];
				if( status != null )
				{
					builder.AppendFormat(
						"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>", LanguageService.GetString( "IDS_STATUS" ), Encode( status.Name ) );
				}
			}
			else
			{
				// An empty Guid means no status is set, so the localized "none" word is printed
				// instead.
				builder.AppendFormat( "<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>", LanguageService.GetString( "IDS_STATUS" ),
									  LanguageService.GetString( "IDS_NONE" ) );
			}


			//Priority
			if( item.Priority != Guid.Empty )
			{
				// Priority is resolved the same way as status. An unmatched Id omits the row, and
				// an empty Id prints "none".
				ProjectProperty priority = projectLong.Properties[item.Priority];
				if( priority != null )
				{
					builder.AppendFormat(
						"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>", LanguageService.GetString( "IDS_PRIORITY" ), Encode( priority.Name ) );
				}
			}
			else
			{
				builder.AppendFormat(
					"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>", LanguageService.GetString( "IDS_PRIORITY" ), LanguageService.GetString( "IDS_NONE" ) );
			}

			//Start Date
			if( item.StartDate != SqlDateTime.MinValue.Value )
			{
				// The SQL Server minimum date marks an unset date, so any other value is printed.
				// Only the date part is shown, in the current culture's short date format.
				builder.AppendFormat(
					"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>", LanguageService.GetString( "IDS_START_DATE" ), item.StartDate.Date.ToShortDateString() );
			}
			else
			{
				// The date equals the SQL minimum, so the localized "none" word is shown instead
				// of that sentinel date.
				builder.AppendFormat(
					"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>", LanguageService.GetString( "IDS_START_DATE" ), LanguageService.GetString( "IDS_NONE" ) );
			}


			//Due Date
			if( item.DueDate != SqlDateTime.MinValue.Value )
			{
				builder.AppendFormat(
					"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>", LanguageService.GetString( "IDS_DUE_DATE" ), item.DueDate.Date.ToShortDateString() );
			}
			else
			{
				builder.AppendFormat(
					"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>", LanguageService.GetString( "IDS_DUE_DATE" ), LanguageService.GetString( "IDS_NONE" ) );
			}

			//Complete %
			builder.AppendFormat(
				"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>",
				LanguageService.GetString( "IDS_PERCENT_COMPLETE" ), string.Format( "{0}%", item.PercentComplete ) );

			//Extensions
			Boolean start = true;
			// Custom fields are printed only when the extension exists and holds more than one
			// entry. The start flag is declared just above, outside this block, but it is used
			// only inside it.
			if( projectLong.Extension != null && projectLong.Extension.Extensions.Count > 1 )
			{
				// Cast<IEntityMeta> gives a typed list that can be sorted with the same comparer
				// used for contacts and companies.
				List<IEntityMeta> projectMetas = projectLong.ProjectMetas.Cast<IEntityMeta>().ToList();
				EntityMetaComparer comparer = new EntityMetaComparer();
				projectMetas.Sort( comparer );

				foreach( IEntityMeta meta in projectMetas )
				{
					// The null check comes before ToString, and blank values are filtered next.
					// Only definitions marked printable are considered.
					if( meta.Printable && projectLong.Extension.Extensions[meta.Name] != null )
					{
						if( !string.IsNullOrWhiteSpace( projectLong.Extension.Extensions[meta.Name].ToString() ) )
						{
							if( start )
							{
								builder.Append( "<div class=\"item\">" );
								start = false;
							}

							builder.AppendFormat(
								"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>",
								Encode( meta.Description ), Encode( CustomField.GetValue( meta, projectLong.Extension.Extensions[meta.Name] ) ) );
						}
					}
				}
			}

			//Comments
			if( !string.IsNullOrWhiteSpace( projectLong.Project.Comment ) )
			{
				builder.Append( "<div class=\"item\">" );
				string comment = LanguageService.GetString( "IDS_COMMENT" );
				builder.AppendFormat( "<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>", comment,
									  Encode( projectLong.Project.Comment ) );
			}

			//Categories
			Guid[] categoryIds = Shared.EntityRelationDB.ListAllIds( item.EntityType, item.Id, EntityType.Category, EntityRelationType.Sibling );
			// Project categories use the same relation lookup and full-path joining as the other
			// entity types.
			if( categoryIds.Length != 0 )
			{
				StringBuilder categories = new StringBuilder();
				string categoryTitle = categoryIds.Length > 1 ? EntityName.CategoryPlural : EntityName.Category;

				List<string> categoryFullPaths = new List<string>();
				foreach( Guid categoryId in categoryIds )
				{
					CategoryItem category = Shared.CategoryDB.CategoryFromCategoryId( categoryId );
					categoryFullPaths.Add( Encode( category.FullPathWithoutAllCategories ) );
				}

				categories.Append( string.Join( ", ", categoryFullPaths.ToArray() ) );

				builder.AppendFormat(
					"<table class=\"fieldtable\"><tr><td class=\"labelcell\"><div><nobr>{0}:</nobr></div></td><td class=\"valuecell\">{1}</td></tr></table>", categoryTitle, categories );
			}

			//end

			builder.Append( "</table></div>" );
			// Every project fragment also ends with the page-break marker.
			builder.Append( "<pageBreaker/>" );

			return builder.ToString();
		}

		/// <summary>
		/// Returns address markup with each non-blank part encoded and separated by &lt;br/&gt;.
		/// The four street lines come first, then city, region and zip on one line, then the
		/// country. For example, City "Springfield", Region "IL" and Zip "62701" give "Springfield,
		/// IL 62701&lt;br/&gt;".
		/// </summary>
		private StringBuilder GetFormattedPostAddress( PostAddress postAddress )
		{
			StringBuilder builder = new StringBuilder();

			if( !string.IsNullOrWhiteSpace( postAddress.Street1 ) )
			{
				builder.Append( Encode( postAddress.Street1 ) + "<br/>" );
			}

			if( !string.IsNullOrWhiteSpace( postAddress.Street2 ) )
			{
				builder.Append( Encode( postAddress.Street2 ) + "<br/>" );
			}

			if( !string.IsNullOrWhiteSpace( postAddress.Street3 ) )
			{
				builder.Append( Encode( postAddress.Street3 ) + "<br/>" );
			}

			if( !string.IsNullOrWhiteSpace( postAddress.Street4 ) )
			{
				builder.Append( Encode( postAddress.Street4 ) + "<br/>" );
			}

			// The city/region/zip line, including its trailing break, is written only when at
			// least one of the three parts has text. An address without them gets no empty line.
			if( !string.IsNullOrWhiteSpace( postAddress.City ) || !string.IsNullOrWhiteSpace( postAddress.Region ) ||
				!string.IsNullOrWhiteSpace( postAddress.Zip ) )
			{
				if( !string.IsNullOrWhiteSpace( postAddress.City ) )
				{
					builder.Append( Encode( postAddress.City ) + ", " );
				}

				if( !string.IsNullOrWhiteSpace( postAddress.Region ) )
				{
					builder.Append( Encode( postAddress.Region ) + " " );
				}

				if( !string.IsNullOrWhiteSpace( postAddress.Zip ) )
				{
					builder.Append( Encode( postAddress.Zip ) );
				}

				// The break ends the combined city line. Whichever parts were present stay
				// together on that single line.
				builder.Append( "<br/>" );
			}

			// The country is written last with no trailing break, so the cell ends without an
			// extra blank line.
			if( !string.IsNullOrWhiteSpace( postAddress.Country ) )
			{
				builder.Append( Encode( postAddress.Country ) );
			}
			return builder;
		}

		/// <summary>
		/// Converts any value to text and HTML-encodes it. Convert.ToString turns null into an
		/// empty string, so a null value prints as nothing instead of throwing.
		/// </summary>
		private static string Encode( object value )
		{
			return System.Net.WebUtility.HtmlEncode( Convert.ToString( value ) );
		}
	}
}
