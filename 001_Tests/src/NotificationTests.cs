/*
 * Tests the delete-notification and add-notification handlers. The delete tests stub
 * INotificationRepository so that GetCustomer and then GetUserNotification return null or an
 * object in turn. They check each "not found" message, and check that DeleteUserNotification runs
 * once when both lookups succeed. The add tests build AddNotificationHandler with a real
 * CustomerService. The first three use its parameterless constructor with an empty receiver id and
 * expect NotFoundException. The last seeds a DiligentContext with a user whose Id is "1" and
 * verifies that the repository is asked to store the notification for that user.
 */
using Diligent.WebAPI.Data;
using Diligent.WebAPI.Data.Entities;
using Diligent.WebAPI.Host.Mediator.Notifications.Commands;
using Diligent.WebAPI.Host.Mediator.Notifications.Handlers;
using Diligent.WebAPI.Host.Mediator.Request.Handlers.Base.Exceptions;
using Diligent.WebAPI.Host.Repositories;
using Diligent.WebAPI.Host.Services;
using Microsoft.AspNetCore.Http;
using MediatR;
using Moq;
using NUnit.Framework;
using System.Threading;
using System.Threading.Tasks;

namespace Tests
{
    [TestFixture]
    public class NotificationTests
    {
        [SetUp]
        public void Setup()
        {
        }

        [Test]
        public async Task DeleteNotification_CustomerIsNull_ThrowNotFoundException()
        {
            #region Dependency Injection
            // The GetCustomer setup below matches only a call with exactly the empty string; a
            // call with any other argument falls back to the loose mock's default.
            var deleteNotificationCommand = new DeleteNotificationCommand(0, string.Empty);
            var notificationRepository = new Mock<INotificationRepository>();
            // A typed null makes the customer lookup come back empty, which the test expects to
            // end in "Customer not found!".
            notificationRepository.Setup(x => x.GetCustomer(string.Empty)).ReturnsAsync((ApplicationUser)null);
            var deleteNotificationHandler = new DeleteNotificationHandler(notificationRepository.Object);
            #endregion

            Assert.ThrowsAsync(Is.TypeOf<NotFoundException>().And.Message.EqualTo("Customer not found!"), async () => await deleteNotificationHandler.Handle(deleteNotificationCommand, CancellationToken.None));
        }

        [Test]
        public async Task DeleteNotification_UserNotificationIsNull_ThrowNotFoundException()
        {
            #region Dependency Injection
            var deleteNotificationCommand = new DeleteNotificationCommand(0, string.Empty);
            var notificationRepository = new Mock<INotificationRepository>();
            // The customer is found, so the handler goes on to the notification check.
            notificationRepository.Setup(x => x.GetCustomer(string.Empty)).ReturnsAsync(new ApplicationUser());
            // With the customer present, a null notification is expected to yield "Notification
            // not found!" instead.
            notificationRepository.Setup(x => x.GetUserNotification(It.IsAny<int>(), It.IsAny<ApplicationUser>())).ReturnsAsync((UserNotificationEntity)null);
            var deleteNotificationHandler = new DeleteNotificationHandler(notificationRepository.Object);
            #endregion

            Assert.ThrowsAsync(Is.TypeOf<NotFoundException>().And.Message.EqualTo("Notification not found!"), async () => await deleteNotificationHandler.Handle(deleteNotificationCommand, CancellationToken.None));
        }

        [Test]
        public async Task DeleteNotification_UserNotificationIsNotNull_CallsMethod()
        {
            #region Dependency Injection
            var deleteNotificationCommand = new DeleteNotificationCommand(0, string.Empty);
            var notificationRepository = new Mock<INotificationRepository>();
            notificationRepository.Setup(x => x.GetCustomer(string.Empty)).ReturnsAsync(new ApplicationUser());
            notificationRepository.Setup(x => x.GetUserNotification(It.IsAny<int>(), It.IsAny<ApplicationUser>())).ReturnsAsync(new UserNotificationEntity());
            // This setup only declares the void call; Verify below would count the call even
            // without it, since loose mocks record every invocation.
            notificationRepository.Setup(x => x.DeleteUserNotification(It.IsAny<UserNotificationEntity>()));
            var deleteNotificationHandler = new DeleteNotificationHandler(notificationRepository.Object);
            #endregion

            await deleteNotificationHandler.Handle(deleteNotificationCommand, CancellationToken.None);

            // Times.Once fails if the delete is never called or is called more than once.
            notificationRepository.Verify(x => x.DeleteUserNotification(It.IsAny<UserNotificationEntity>()), Times.Once());
        }

        [Test]
        public async Task AddNotification_ReceiverIsNull_ThrowsNotFoundException()
        {
            #region Dependency Injection
            // The parameterless CustomerService and a repository mock with no setups give the
            // handler no receiver, and the test expects "Receiver not found!".
            var handler = new AddNotificationHandler(new CustomerService(), new Mock<INotificationRepository>().Object);
            var command = new AddNotificationCommand(string.Empty, new NotificationEntity(), CancellationToken.None);
            #endregion
            Assert.ThrowsAsync(Is.TypeOf<NotFoundException>().And.Message.EqualTo("Receiver not found!"), async () => await handler.Handle(command, CancellationToken.None));
        }

        [Test]
        public async Task AddNotification_NotificationIsNull_ThrowsNotFoundException()
        {
            #region Dependency Injection
            var handler = new AddNotificationHandler(new CustomerService(), new Mock<INotificationRepository>().Object);

            // Same command as the previous test, carrying a non-null NotificationEntity, so it
            // expects the same receiver message.
            var command = new AddNotificationCommand(string.Empty, new NotificationEntity(), CancellationToken.None);
            #endregion
            Assert.ThrowsAsync(Is.TypeOf<NotFoundException>().And.Message.EqualTo("Receiver not found!"), async () => await handler.Handle(command, CancellationToken.None));
        }

        [Test]
        public async Task AddNotification_NotificationIsNotNull_ThrowsNotFoundException()
        {
            #region Dependency Injection
            var handler = new AddNotificationHandler(new CustomerService(), new Mock<INotificationRepository>().Object);
            var command = new AddNotificationCommand(string.Empty, new NotificationEntity(), CancellationToken.None);
            #endregion
            // Only the exception type is checked here, not its message.
            Assert.ThrowsAsync(Is.TypeOf<NotFoundException>(), async () => await handler.Handle(command, CancellationToken.None));
        }

        [Test]
        public async Task AddNotification_ReceiverIsNotNull_StoresNotificationForReceiver()
        {
            // A real DiligentContext built from a DefaultHttpContext holds the receiver, and
            // SaveChanges persists it before the handler runs.
            var context = new DiligentContext(new DefaultHttpContext());
            var receiver = new ApplicationUser { Id = "1" };
            context.Users.Add(receiver);
            context.SaveChanges();
            var notification = new NotificationEntity();
            var notificationRepository = new Mock<INotificationRepository>();
            // Only the customer lookup is real; the repository stays a mock so that the store call
            // can be verified.
            var handler = new AddNotificationHandler(new CustomerService(context), notificationRepository.Object);

            await handler.Handle(new AddNotificationCommand("1", notification, CancellationToken.None), CancellationToken.None);

            // Verify compares arguments with Equals, so the call must carry this receiver object
            // and this notification instance, or ones equal to them.
            notificationRepository.Verify(x => x.AddUserNotification(receiver, notification), Times.Once());
        }
    }
}
