CREATE TABLE user (Id INTEGER PRIMARY KEY AUTOINCREMENT, username TEXT, email TEXT, password TEXT, pimage TEXT);
CREATE TABLE addpkg (Id INTEGER PRIMARY KEY AUTOINCREMENT, title TEXT, description TEXT, price TEXT, type TEXT, image TEXT, pkg TEXT);
CREATE TABLE addtrippackage (Id INTEGER PRIMARY KEY AUTOINCREMENT, title TEXT, description TEXT, price TEXT, triptype TEXT, imagep TEXT,
  attraction INTEGER, days INTEGER, nights INTEGER, distance TEXT, services TEXT);
CREATE TABLE hajjform (Id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, email TEXT, phone TEXT);
CREATE TABLE flight (Id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, email TEXT, destination TEXT);
CREATE TABLE feedback (Id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, email TEXT, message TEXT);
CREATE TABLE "Table" (Id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, email TEXT, trip TEXT);
INSERT INTO user (username, email, password, pimage) VALUES ('admin', 'admin@travel.example', 'admin123', '');
