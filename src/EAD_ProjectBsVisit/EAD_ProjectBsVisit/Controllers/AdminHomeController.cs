/*
 * Runs an admin back office over a LINQ to SQL data context. It signs an admin in against the
 * users table, lists and deletes rows of several tables, adds packages and users with an uploaded
 * picture, sends mail over SMTP, and changes the signed-in user's password or picture. State is
 * shared through the session: "username" marks a signed-in admin and most actions check it, and
 * "pagename" records the last page visited. profileupd stages values in the session that editp1
 * and editp2 then read, so those two only work after it has run.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.IO;
using EAD_ProjectBsVisit.Models;
using System.Net.Mail;

using System.Text.RegularExpressions;
namespace EAD_ProjectBsVisit.Controllers
{
    public class AdminHomeController : Controller
    {
        // GET: /AdminHome/
     DataClasses1DataContext dc = new DataClasses1DataContext();
        public ActionResult Index()
        {
            try
            {
                // && binds before ||. This redirects when no one is signed in, or when the
                // username is empty and the last page was not index. When a user is set but
                // "pagename" is null, its ToString throws and the catch below takes over.
                if (Session["username"] == null || Session["pagename"].ToString() != "index" && Session["username"].ToString() == "")
                {
                    return RedirectToAction("login");
                }
            }
            catch (Exception)
            {
                // Reached when "pagename" was never set. Recording index here means the redirect
                // below passes the check on its next visit instead of throwing again.
                Session["pagename"] = "index";
                if (Session["username"] == null)
                {
                    return RedirectToAction("login");
                }
                return RedirectToAction("index");
            }
            return View();
        }
        public ActionResult Login()
        {
            try
            {
                // With no user in the session, ToString throws and the catch shows the login form.
                // A signed-in user is sent back to the page that an action last stored in
                // "pagename", and a null "pagename" also falls to the form.
                if (Session["username"].ToString()!="")
                 {
                           string pagename=Session["pagename"].ToString();
                            return RedirectToAction(pagename);
                }
            }
            catch (Exception)
            {
                return View();
            }
            return View();
        }
        public ActionResult Login_1()
        {
           
            string email = Request["email"];
            string password = Request["password"];
           user check;
           
            try
            {
                // First throws when no row has this email and password, and the catch turns that
                // into a return to the login form.
                check = dc.users.First(t => t.email == email && t.password == password );
            }
            catch
            {
                return RedirectToAction("login");
            }
            // Compares again in C#, where == on strings is ordinal and case-sensitive, so this
            // runs the equality check independently of how the database compared.
            if (check.email == email && check.password == password)
            {
                // These are the keys the other actions read: "username" gates them, and "email" is
                // reused by editp1 and editp2 when they rebuild the row.
                Session["username"] = check.username;
                Session["email"] = check.email;
                try
                {
                    Session["proimage"] = check.pimage;
                }
                catch (Exception)
                {

                    Session["proimage"] = "";
                }
                return RedirectToAction("index");
            }

            return RedirectToAction("login");
        }
        public ActionResult signout()
        {
            // Abandoning drops every key, so later actions see a null username and redirect to
            // login. The cache headers tell browsers not to reuse stored copies of signed-in
            // pages.
            Session.Contents.Abandon();
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.Cache.SetExpires(DateTime.Now);
            return RedirectToAction("login");
        }
        /// <summary>
        /// Turns off request validation so a message containing markup is accepted. The Regex below
        /// then strips tags: "&lt;b&gt;Hi&lt;/b&gt; there" becomes "Hi there", because the lazy .*?
        /// removes each tag separately.
        /// </summary>
        [ValidateInput(false)]
        public ActionResult sendemail()
        {
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
            string emailto = Request["emailto"];
            string subject = Request["subject"];
            string message = Request["message"];
            // A null message throws here, outside the try, so the catch below does not handle it.
            message = Regex.Replace(message, @"<.*?>", string.Empty);
            try
            {

                string from_addr = "travel.admin@mail.example";
                string from_addr_user = "travel.admin@mail.example";
                string password = "<SMTP_PASSWORD>";

                // Prepare collection of recipients from the user input string (could be separated with a comma)
                MailAddressCollection col = new MailAddressCollection();
                // Empty pieces are dropped, so a doubled or trailing comma adds no recipient. An
                // address MailAddress cannot parse throws FormatException, which is caught below
                // and shown on the compose view.
                foreach (string a in emailto.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                {
                    MailAddress ma = new MailAddress(a, "Custom display name");
                    col.Add(ma);
                }

                using (MailMessage mail = new MailMessage())
                {
                    // No host is set here, so SmtpClient takes it from the application's mail
                    // settings in configuration.
                    using (SmtpClient client = new SmtpClient())
                    {
                        mail.Body = message;
                        mail.Subject = subject;
                        mail.From = new MailAddress(from_addr);
                        foreach (MailAddress ma in col)
                        {
                            mail.To.Add(ma);
                        }

                        // With EnableSsl on port 587, the connection is upgraded with STARTTLS
                        // before the credentials are sent.
                        client.EnableSsl = true;
                        client.UseDefaultCredentials = false;
                        client.Port = 587;
                        client.Credentials = new System.Net.NetworkCredential(from_addr_user, password);

                        client.DeliveryMethod = SmtpDeliveryMethod.Network;

                        client.Send(mail);
                    }
                }

            }
            catch ( Exception e)
            {
                
                // Any failure, from parsing recipients to sending, is shown as text on the compose
                // view instead of redirecting to index.
                ViewBag.message = e.Message;
                return View("compose");
            }
            return RedirectToAction("index");
        }
        // A new name in ~/Images for an uploaded picture, so that an upload neither replaces another file nor is run by the server; null when no picture is posted.
        static string imageName(HttpPostedFileBase file)
        {
            // Lower-casing makes ".JPG" match. A name with no extension gives "" and a null file
            // gives null, and neither is in the list, so both return null. For example,
            // "Trip.JPEG" becomes 32 hex digits from the Guid plus ".jpeg".
            string ext = file == null ? null : Path.GetExtension(file.FileName).ToLowerInvariant();
            return new[] { ".png", ".jpg", ".jpeg", ".gif", ".bmp", ".webp" }.Contains(ext) ? Guid.NewGuid().ToString("N") + ext : null;
        }
        public ActionResult addpackage(HttpPostedFileBase file)
        {
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
            // The picture is required: without an allowed one, nothing is saved or inserted.
            string fileName = imageName(file);
            if (fileName != null)
            {
                string path = Path.Combine(Server.MapPath("~/Images"), fileName);
                // The file is written before the row is inserted, and the row stores the
                // app-relative path so views can resolve it.
                file.SaveAs(path);
                var pkg=new addpkg();
                pkg.title=Request["title"];
                pkg.description=Request["Description"];
                pkg.price=Request["price"];
                pkg.type=Request["type"];
                pkg.image="~/Images/" + fileName;
                pkg.pkg=Request["pkg"];
                dc.addpkgs.InsertOnSubmit(pkg);
                dc.SubmitChanges();
                // Redirecting after a successful post means a browser refresh does not insert the
                // package again.
                return RedirectToAction("hajj_umrah_package");
            }
            else
            {
                ViewBag.Message = "Image not uploaded!";
            }
            // Renders the form view directly so ViewBag.Message reaches it, which a redirect would
            // lose.
            return View("hajj_umrah_package");
        }
        public ActionResult hajj()
        {
            // Stored before the sign-in check, so Login later sends a signed-in user back to this
            // page. The other listing actions follow the same pattern.
            Session["pagename"] = "hajj";
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
            
           
           
             return View(dc.hajjforms.ToList());
        }
        public ActionResult hajj_umrah_package()
        {
            Session["pagename"] = "hajj_umrah_package";
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }

            return View();
        }
        public ActionResult addTrip()
        {
            Session["pagename"] = "addTrip";
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
            return View();
        }
        public ActionResult addtrippkg(HttpPostedFileBase file)
        {
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
            string fileName = imageName(file);
            if (fileName != null)
            {
                string path = Path.Combine(Server.MapPath("~/Images"), fileName);
                file.SaveAs(path);
                var pkg = new addtrippackage();
                pkg.title = Request["title"];
                pkg.description = Request["description"];
                pkg.price = Request["price"];
                pkg.triptype = Request["triptype"];
                pkg.imagep = "~/Images/" + fileName;
                // int.Parse throws FormatException on an empty or non-numeric field. By then the
                // picture is already saved, but no row has been inserted.
                pkg.attraction = int.Parse(Request["attractions"]);
                pkg.days = int.Parse(Request["days"]);
                pkg.nights = int.Parse(Request["nights"]);
                pkg.distance = Request["distance"];

                pkg.services = Request["service"];

                dc.addtrippackages.InsertOnSubmit(pkg);
                dc.SubmitChanges();
                return RedirectToAction("addTrip");
            }
            else
            {
                ViewBag.Message = "Image not uploaded!";
            }
            return View("addTrip");
        }
        public ActionResult mailbox()
        {
            Session["pagename"] = "mailbox";
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
            return View();
        }
        public ActionResult compose()
        {
            Session["pagename"] = "compose";
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
            return View();
        }
        public ActionResult readmail()
        {
            Session["pagename"] = "readmail";
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
            return View();
        }
        public ActionResult flight()
        {
            Session["pagename"] = "flight";
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
            return View(dc.flights.ToList());
        }
          public ActionResult Register()
        {
            Session["pagename"] = "register";
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
            return View();
        }
        public ActionResult reg(HttpPostedFileBase file)
        {
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
            string fileName = imageName(file);
            if (fileName != null)
            {
                string path = Path.Combine(Server.MapPath("~/Images"), fileName);
                file.SaveAs(path);
                // Loads every user and checks in memory that neither the email nor the username is
                // taken. On a clash it returns to the form without inserting, and the saved
                // picture stays in ~/Images.
                var users = dc.users.ToList();
                string name = Request["name"];
                string email = Request["email"];
                string password = Request["password"];
                string image="~/Images/" + fileName;
                foreach (var t in users)
                {
                    if (t.email == email || t.username == name)
                    {
                        return RedirectToAction("register");
                    }
                }
                var user = new user();
                user.username = name;
                user.email= email;
                user.password=password;
                user.pimage = image;
                dc.users.InsertOnSubmit(user);
                dc.SubmitChanges();
                // Success, a clash and the no-picture case below all return to the register page.
                return RedirectToAction("register");
            }

            return RedirectToAction("register");
        }
        public ActionResult feedback()
        {
            Session["pagename"] = "feedback";
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
              return View(dc.feedbacks.ToList());
        }

        public ActionResult remove(int id)
        {
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
            // First throws InvalidOperationException when no row has this id, so an unknown id
            // fails instead of redirecting.
            var p = dc.feedbacks.First(a => a.Id == id);
            dc.feedbacks.DeleteOnSubmit(p);
            dc.SubmitChanges();
            return RedirectToAction("feedback");
        }
         public ActionResult remove2(int id)
        {
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
            // Same pattern as remove: look up by id, delete, submit, then return to the list.
            var p = dc.hajjforms.First(a => a.Id == id);
            dc.hajjforms.DeleteOnSubmit(p);
            dc.SubmitChanges();
            return RedirectToAction("hajj");
        }
         public ActionResult remove3(int id)
        {
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
            var p = dc.flights.First(a => a.Id == id);
            dc.flights.DeleteOnSubmit(p);
            dc.SubmitChanges();
            return RedirectToAction("flight");
        }

         public ActionResult detail(int id)
         {
             Session["pagename"] = "detail";
             if (Session["username"] == null)
             {
                 return RedirectToAction("login");
             }
             // First throws for an unknown id.
             return View(dc.hajjforms.First(a => a.Id == id));
             
         }
          public ActionResult tripform()
        {
            Session["pagename"] = "tripform";
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
              return View(dc.Tables.ToList());
        }
        public ActionResult remove4(int id)
        {
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
            var p = dc.Tables.First(a => a.Id == id);
            dc.Tables.DeleteOnSubmit(p);
            dc.SubmitChanges();
            return RedirectToAction("flight");
        }

        public ActionResult tripdetail(int id)
        {
            Session["pagename"] = "tripdetail";
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
            return View(dc.addtrippackages.First(a => a.Id == id));

        }
        public ActionResult profile()
        {
            return View();
        }
        /// <summary>
        /// Completes a password change staged by profileupd. The new password comes from
        /// "nppassword", and the picture from "ppimage", which profileupd set to the stored one. A
        /// null in any of these keys makes ToString throw. The row is replaced by deleting the user
        /// with this username and inserting a new one, both in one SubmitChanges.
        /// </summary>
        public ActionResult editp1()
        {
            var updated = new user();
            updated.pimage = Session["ppimage"].ToString();
            updated.password = Session["nppassword"].ToString();
            updated.email = Session["email"].ToString();
            updated.username = Session["username"].ToString();
            dc.users.DeleteOnSubmit(dc.users.First(t => t.username == updated.username));
            dc.users.InsertOnSubmit(updated);
            dc.SubmitChanges();
            // The user is still in the session, so Login forwards to the page held in "pagename".
            return RedirectToAction("login");
        }
        /// <summary>
        /// Same replacement as editp1, but for a picture change: the stored password is kept
        /// through "pppassword", and the new picture comes from "ppimage".
        /// </summary>
        public ActionResult editp2()
        {
            var updated = new user();
            updated.pimage = Session["ppimage"].ToString();
            updated.password =Session["pppassword"].ToString();
            updated.email = Session["email"].ToString();
            updated.username = Session["username"].ToString();
            dc.users.DeleteOnSubmit(dc.users.First(t => t.username == updated.username));
            dc.users.InsertOnSubmit(updated);
            dc.SubmitChanges();
            return RedirectToAction("login");
        }
        /// <summary>
        /// Chooses between a password change and a picture change and hands off through the
        /// session. If the old password is right and no picture is posted, it goes to editp1. If a
        /// picture is posted and the request has no "passo" field at all, it goes to editp2.
        /// Request returns null only for a missing field, so an empty password box ("") is not
        /// absent. Any other combination, or no matching user, ends at index.
        /// </summary>
        public ActionResult profileupd(HttpPostedFileBase file)
        {
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
            string fileName = imageName(file);
            if (fileName != null)
            {
                string path = Path.Combine(Server.MapPath("~/Images"), fileName);
                file.SaveAs(path);
            }
                var users = dc.users.ToList();
                string oldpassword = Request["passo"];
                string newpassword = Request["paasn"];
                // Null when no allowed picture was posted, and that null is what selects the
                // password branch below.
                string ppimage = fileName == null ? null : "~/Images/" + fileName;
                // Staged before matching, so editp1 can read the new password even though it never
                // sees this request.
                Session["nppassword"] = newpassword;
                Session["ppimage"] = ppimage;
                foreach (var t in users)
                {
                    if (t.username == Session["username"].ToString() && t.password == oldpassword && ppimage==null)
                    {
                        // Keeps the stored picture for editp1, replacing the null staged above.
                        Session["ppimage"] = t.pimage;
                        return RedirectToAction("editp1");
                    }
                    if (t.username == Session["username"].ToString() && ppimage != null && t.pimage != ppimage && oldpassword==null)
                    {
                        // Keeps the stored password for editp2.
                        Session["pppassword"] = t.password;
                        return RedirectToAction("editp2");
                    }
                }
            return RedirectToAction("index");
        }

        public ActionResult alltrips()
        {
            Session["pagename"] = "alltrips";
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
            return View(dc.addtrippackages.ToList());
        }

        /// <summary>
        /// Deletes a trip package by id and returns to the trip list. First throws for an unknown
        /// id.
        /// </summary>
        public ActionResult remove5(int id)
        {
            if (Session["username"] == null)
            {
                return RedirectToAction("login");
            }
            var p = dc.addtrippackages.First(a => a.Id == id);
            dc.addtrippackages.DeleteOnSubmit(p);
            dc.SubmitChanges();
            return RedirectToAction("alltrips");
        }


    }
}
